using System;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.Models;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.Cuts;

public static class CutsRecognizeUtils
{
    private const double Tolerance = 1e-6;

    /// <summary>
    /// A round hole that does not go through: cylindrical faces, and flat faces only across their axis (its
    /// bottom).
    /// </summary>
    public static bool IsPosibleRoundOpening(IParsedElement element, CutInfo cut)
    {
        var cylinder = cut.CutFaces.Select(f => f.F).OfType<CylindricalFace>().FirstOrDefault();
        if (cylinder == null)
        {
            return false;
        }

        var axis = cylinder.Axis.Normalize();
        return cut.CutFaces.All(f => f.F is CylindricalFace
            || (f.F is PlanarFace && f.N != null && Math.Abs(Math.Abs(f.N.DotProduct(axis)) - 1) < Tolerance));
    }
}
