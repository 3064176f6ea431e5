using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.Enums;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.Models;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.Cuts;

public static class CutParsingHelperUtils
{
    private const double Tolerance = 1e-6;

    /// <summary>
    /// How far the point lies from the plane the element's distances start at.
    /// </summary>
    public static double DistanceFromStart(XYZ point, Plane startPlane)
    {
        return Math.Abs((point - startPlane.Origin).DotProduct(startPlane.Normal));
    }

    /// <summary>
    /// True when every face goes straight into the element from the plane: a cylinder's axis along the
    /// plane's normal, a flat face across it.
    /// </summary>
    public static bool CheckIfFacesArePerpendicularToPositionPlane(List<FaceInfo> faces, Plane positionPlane)
    {
        var normal = positionPlane.Normal.Normalize();
        return faces.All(f => f.F is CylindricalFace cylinder
            ? Math.Abs(Math.Abs(cylinder.Axis.Normalize().DotProduct(normal)) - 1) < Tolerance
            : f.N != null && Math.Abs(f.N.DotProduct(normal)) < Tolerance);
    }

    /// <summary>
    /// The bounding plane across the element from the position's plane, and its position.
    /// </summary>
    public static Plane GetOpositePlane(IParsedElement element, CutPosition position, ref CutPosition oppositePosition)
    {
        var plane = element.BP.GetBoundingPlaneByPosition(position);
        var opposite = plane == null ? null : element.BP.FindPlaneByNormal(plane.Normal.Negate());
        oppositePosition = opposite == null ? CutPosition.None : element.BP.FindPositionByNormal(opposite.Normal);
        return opposite;
    }

    /// <summary>
    /// The side planes a centre on a long side is measured from: the one on the right, returned, and the one on
    /// the left; none at the ends.
    /// </summary>
    public static Plane GetPlaneForOpeningCenterDistanceFromSide(IParsedElement element, CutPosition position, ref Plane normalFaceToCutPosition)
    {
        element.BP.FindLeftRightSidePlanesForCutPosition(position, out var left, out var right);
        normalFaceToCutPosition = left;
        return right;
    }

    /// <summary>
    /// How deep the faces reach into the element below the plane, and the deepest point.
    /// </summary>
    public static double CalculateDepth(List<FaceInfo> faces, Plane positionPlane, out XYZ floorPoint)
    {
        floorPoint = null;
        var depth = 0.0;
        foreach (var point in FaceInfo.CollectAllCutFacesPoints(faces))
        {
            var below = (positionPlane.Origin - point).DotProduct(positionPlane.Normal);
            if (floorPoint == null || below > depth)
            {
                depth = below;
                floorPoint = point;
            }
        }

        return depth;
    }
}
