using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.ElementUtils.GeometryUtils;

public static class ElementGeometryBoundaryUtils
{
    /// <summary>
    /// The points of the elements' solids: those along each edge.
    /// </summary>
    public static List<XYZ> GetAllPointsInGeometry(IEnumerable<Element> elements)
    {
        return elements.SelectMany(e => SolidUtilities.GetSolids(e, false))
            .SelectMany(s => s.Edges.Cast<Edge>())
            .SelectMany(edge => edge.AsCurve().Tessellate())
            .ToList();
    }

    /// <summary>
    /// The points of the element's geometry lying farthest back (<paramref name="most0"/>) and farthest forward
    /// (<paramref name="most1"/>) along the direction; both null where it has no solids.
    /// </summary>
    public static void GetMostDistantPointsOfElement(this Element element, XYZ direction, out XYZ most0, out XYZ most1)
    {
        var points = GetAllPointsInGeometry(new[] { element });
        most0 = points.OrderBy(p => p.DotProduct(direction)).FirstOrDefault();
        most1 = points.OrderByDescending(p => p.DotProduct(direction)).FirstOrDefault();
    }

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

    /// <summary>
    /// The points farthest back and forward along the right direction (left, right) and along the up direction
    /// (bottom, top); all null where there are no points.
    /// </summary>
    public static MostDistantPointsInView GetMostDistantPoints(IEnumerable<XYZ> points, XYZ rightDirection, XYZ upDirection)
    {
        var list = points.ToList();
        return new MostDistantPointsInView
        {
            Left = list.OrderBy(p => p.DotProduct(rightDirection)).FirstOrDefault(),
            Right = list.OrderByDescending(p => p.DotProduct(rightDirection)).FirstOrDefault(),
            Bottom = list.OrderBy(p => p.DotProduct(upDirection)).FirstOrDefault(),
            Top = list.OrderByDescending(p => p.DotProduct(upDirection)).FirstOrDefault()
        };
    }

    /// <summary>
    /// The points lying farthest back and farthest forward along the direction: of the given curves where
    /// <paramref name="useCurves"/> is set and there are any, else of the element's geometry.
    /// </summary>
    public static void GetMostDistantPointsOfElement(this Element element, XYZ direction, out XYZ most0, out XYZ most1,
        bool useCurves, List<Curve> curves)
    {
        if (!useCurves || curves == null || curves.Count == 0)
        {
            GetMostDistantPointsOfElement(element, direction, out most0, out most1);
            return;
        }

        most0 = null;
        most1 = null;
        GetMostDistantPointsOfCurves(element.Document, curves, direction, ref most0, ref most1);
    }

    /// <summary>
    /// The points of the curves lying farthest back (<paramref name="most0"/>) and farthest forward
    /// (<paramref name="most1"/>) along the direction; both stay as given where there are no curves.
    /// </summary>
    public static void GetMostDistantPointsOfCurves(Document doc, List<Curve> curves, XYZ direction, ref XYZ most0, ref XYZ most1)
    {
        var points = curves.SelectMany(c => c.Tessellate()).ToList();
        if (points.Count == 0)
        {
            return;
        }

        most0 = points.OrderBy(p => p.DotProduct(direction)).First();
        most1 = points.OrderByDescending(p => p.DotProduct(direction)).First();
    }

    /// <summary>
    /// The points of the element's solids: those along each edge.
    /// </summary>
    public static List<XYZ> GetAllPointsInGeometry(this Element element)
    {
        return GetAllPointsInGeometry(new[] { element });
    }

    /// <summary>
    /// The corners of the element's geometry seen along <paramref name="startToEnd"/> and <paramref name="bottomToTop"/>:
    /// its first and last points along startToEnd at the bottom and at the top.
    /// </summary>
    public static void GetMostDistantPointsOfElement(this Element element, XYZ startToEnd, XYZ normal, XYZ bottomToTop,
        ref XYZ start, ref XYZ end, ref XYZ topStart, ref XYZ topEnd)
    {
        var points = element.GetAllPointsInGeometry();
        if (points.Count == 0)
        {
            return;
        }
        var bottom = points.Min(p => p.DotProduct(bottomToTop));
        var top = points.Max(p => p.DotProduct(bottomToTop));
        var atBottom = points.Where(p => System.Math.Abs(p.DotProduct(bottomToTop) - bottom) < 1e-9).ToList();
        var atTop = points.Where(p => System.Math.Abs(p.DotProduct(bottomToTop) - top) < 1e-9).ToList();
        start = atBottom.OrderBy(p => p.DotProduct(startToEnd)).First();
        end = atBottom.OrderByDescending(p => p.DotProduct(startToEnd)).First();
        topStart = atTop.OrderBy(p => p.DotProduct(startToEnd)).First();
        topEnd = atTop.OrderByDescending(p => p.DotProduct(startToEnd)).First();
    }

    /// <summary>
    /// The points of the element's geometry lying farthest back and farthest forward along the direction.
    /// </summary>
    public static void GetMostDistantPointsOfElement(this Element element, XYZ direction, XYZ normal, XYZ bottomToTop, out XYZ most0, out XYZ most1)
    {
        GetMostDistantPointsOfElement(element, direction, out most0, out most1);
    }
}
