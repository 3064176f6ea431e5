using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.GeometryUtils;

public static partial class ElementGeometryBoundaryUtils
{
    /// <summary>
    /// The points lying farthest back (<paramref name="min"/>) and farthest forward (<paramref name="max"/>) along
    /// the direction, the points taken through the transform if one is given; of points equally far the first
    /// found when <paramref name="firstOfEqual"/>, else the last.
    /// </summary>
    public static void GetMostDistantPointsInDirection(List<XYZ> points, XYZ direction, ref XYZ min, ref XYZ max,
        IEqualityComparer<XYZ> comparer, Transform transform, bool firstOfEqual)
    {
        var measured = points.Distinct(comparer).Select(p => transform == null ? p : transform.OfPoint(p)).ToList();
        if (!firstOfEqual)
        {
            measured.Reverse();
        }

        min = measured.OrderBy(p => p.DotProduct(direction)).FirstOrDefault();
        max = measured.OrderByDescending(p => p.DotProduct(direction)).FirstOrDefault();
    }

    /// <summary>
    /// The points of the element's solids, each once when <paramref name="distinct"/>.
    /// </summary>
    public static List<XYZ> GetAllPoints(this Element element, bool distinct)
    {
        var points = GetAllPointsInGeometry(new[] { element });
        return distinct ? GarveDex.Geometry.PointUtils.GetDistinctPoints(points) : points;
    }

    public static List<XYZ> GetAllPoints(this List<Element> elements, bool distinct)
    {
        var points = GetAllPointsInGeometry(elements);
        return distinct ? GarveDex.Geometry.PointUtils.GetDistinctPoints(points) : points;
    }
}
