using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.Enums;
using GarveDex.GeometryAnalyzer.Models;

namespace GarveDex.GeometryAnalyzer.ValueObjects;

/// <summary>
/// The sides of an element's box that its faces lie on.
/// </summary>
public class BoundingFaces
{
    private const double Tolerance = 1e-6;
    private readonly BoundingPlanes _bp;

    public BoundingFaces(BoundingPlanes bp)
    {
        _bp = bp;
    }

    /// <summary>
    /// The sides the faces of a cut reach: where the cut opens out of the element.
    /// </summary>
    public List<CutPosition> FindCutPositions(List<FaceInfo> cutFaces)
    {
        var points = cutFaces.SelectMany(f => f.F.GetPointsOfFaceEadges()).ToList();
        return Enum.GetValues(typeof(CutPosition)).Cast<CutPosition>()
            .Where(position => _bp.GetBoundingPlaneByPosition(position) is Plane plane
                               && points.Any(p => Math.Abs((p - plane.Origin).DotProduct(plane.Normal)) < Tolerance))
            .ToList();
    }
}
