/*
 * Pairs a line with the transform that places it in the model, and picks an element's centerlines
 * from its geometry lines. Both finders gather lines with their transforms and keep those that
 * have a reference and run perpendicular to the search direction. They then keep only lines lying
 * on the element's location curve, differing only in how that last distance is measured.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Utilities;

namespace GarveDex.Geometry.DataClasses;

public class LineAndTransform
{
    public Line L;
    public Transform T;

    public LineAndTransform(Line l, Transform t)
    {
        L = l;
        T = t;
    }

    /// <summary>
    /// The transformed direction is normalized, while the untransformed one is returned exactly as
    /// the line reports it.
    /// </summary>
    public XYZ GetDirection()
    {
        if (T == null) return L.Direction;
        return T.OfVector(L.Direction).Normalize();
    }

    /// <summary>
    /// Rebuilds a bound line from both transformed end points; doc is not read.
    /// </summary>
    public Curve GetLineInModelSpace(Document doc)
    {
        if (T == null)
            return L;
        return LineUtils.NewLineBound(T.OfPoint(CurveUtils.GetEndPoint(L, 0)), T.OfPoint(CurveUtils.GetEndPoint(L, 1)));
    }

    public static List<LineAndTransform> GetCenterLine(Element element, XYZ searchDirection)
    {
        return GetCenterLine(element, null, searchDirection);
    }

    public static List<LineAndTransform> GetCenterLine(
        Element element,
        View view,
        XYZ searchDirection)
    {
        var result = new List<LineAndTransform>();
        try {
            Transform inst;
            var l = LineUtils.GetLinesAntTransformsAll(element, out inst, true, view);
            if (l != null && l.Count > 0)
                l.ForEach(x => result.Add(new LineAndTransform(x.Item1, x.Item2)));
            // Each candidate is tested against both searchDirection and its negation.
            result = result.FindAll(x =>
                x.L.Reference != null && (VectorUtils.IsVectorsPerpendicular(searchDirection, x.GetDirection()) ||
                                          VectorUtils.IsVectorsPerpendicular(searchDirection.Negate(),
                                              x.GetDirection())));
            var lc = LocationUtils.GetLocationCurveCurve(element);
            // Keeps only lines whose distance to the location curve, measured as between parallel
            // lines, is zero within DoubleUtilities tolerance. Any exception returns the list as
            // filtered up to that point.
            result.RemoveAll(x =>
                !DoubleUtilities.IsDoublesEqual(0, CurveUtils.GetDistanceBetweenParallelLines(lc,
                    x.GetLineInModelSpace(element.Document))));
        }
        catch {
        }

        return result;
    }

    public static List<LineAndTransform> GetCenterLineV2(
        Element element,
        View view,
        XYZ searchDirection)
    {
        var result = new List<LineAndTransform>();
        try {
            Transform inst;
            var l = LineUtils.GetLinesAntTransformsAll(element, out inst, true, view);
            if (l != null && l.Count > 0)
                l.ForEach(x => result.Add(new LineAndTransform(x.Item1, x.Item2)));
            result = result.FindAll(x =>
                x.L.Reference != null && (VectorUtils.IsVectorsPerpendicular(searchDirection, x.GetDirection()) ||
                                          VectorUtils.IsVectorsPerpendicular(searchDirection.Negate(),
                                              x.GetDirection())));
            var lc = LocationUtils.GetLocationCurveCurve(element);
            // Unlike GetCenterLine, this compares only the first end points of the location curve
            // and the candidate, passing searchDirection to GetDistance.
            result.RemoveAll(x =>
                !DoubleUtilities.IsDoublesEqual(0, lc.GetEndPoint(0).GetDistance(
                    x.GetLineInModelSpace(element.Document).GetEndPoint(0), searchDirection)));
        }
        catch {
        }

        return result;
    }
}
