using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.Enums;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.ValueObjects;

namespace GarveDex.GeometryAnalyzer.Models;

/// <summary>
/// A cut found in an element: the faces it leaves, its main face, the side it is on, what it was recognised as,
/// the element that cuts it and the parsed element it is in.
/// </summary>
public class CutInfo
{
    private const double Tolerance = 1e-6;

    public List<FaceInfo> CutFaces { get; set; } = new();

    public FaceInfo MainFace { get; set; }

    public CutPosition Position { get; set; }

    public CutType Type { get; set; }

    public Element CuttingElement { get; set; }

    public IParsedElement HostSolidData { get; set; }

    /// <summary>
    /// A face cuts an end when it crosses the element's length and reaches from one long side to the opposite
    /// one (top to bottom, or front to back).
    /// </summary>
    public static bool IsCutFaceIsEndCut(FaceInfo face, BoundingPlanes bp, List<FaceInfo> allFaces)
    {
        if (face.N == null || Math.Abs(face.N.DotProduct(bp.Right.Normal)) < Tolerance)
        {
            return false;
        }

        var points = face.F.GetPointsOfFaceEadges();
        return (Touches(points, bp.Top) && Touches(points, bp.Bottom)) || (Touches(points, bp.Front) && Touches(points, bp.Back));
    }

    private static bool Touches(List<XYZ> points, Plane plane) =>
        points.Any(p => Math.Abs((p - plane.Origin).DotProduct(plane.Normal)) < Tolerance);

    /// <summary>
    /// A clean cut face faces away from the element's centre line: the material lies behind it.
    /// </summary>
    public static bool IsCleanCutFace(FaceInfo face, BoundingPlanes bp, List<FaceInfo> allFaces)
    {
        var axis = bp.CenterL;
        var fromAxis = face.C - axis.Origin;
        fromAxis -= axis.Direction * fromAxis.DotProduct(axis.Direction);
        return fromAxis.DotProduct(face.N) > Tolerance;
    }

    /// <summary>
    /// A cut left only by cylindrical faces is a round opening.
    /// </summary>
    public static CutType DefinePosibleOpeningCutTypeByFaces(CutInfo cut)
    {
        return cut.CutFaces.Count > 0 && cut.CutFaces.All(f => f.F is CylindricalFace) ? CutType.RoundOpening : CutType.None;
    }
}
