using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using System;

namespace GarveDex.Geometry
{
    public static class CurveUtils
    {
        public static XYZ GetEndPoint(Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }

        public static List<XYZ> GetEndPoints(Curve curve)
        {
            return new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) };
        }

        /// <summary>
        /// The end points of all curves; with <paramref name="distinct"/> a point shared by two curves is listed once.
        /// </summary>
        public static List<XYZ> GetEndPoints(this List<Curve> curves, bool distinct = false)
        {
            var points = curves.SelectMany(GetEndPoints).ToList();
            return distinct ? PointUtils.GetDistinctPoints(points) : points;
        }

        /// <summary>
        /// An unbound copy of the curve; the curve itself stays as it is.
        /// </summary>
        public static Curve MakeUnbound(Curve curve)
        {
            if (curve is Line line)
            {
                return Line.CreateUnbound(line.Origin, line.Direction);
            }

            var copy = curve.Clone();
            copy.MakeUnbound();
            return copy;
        }

        public static XYZ GetMiddlePointOfCurve(this Curve curve)
        {
            return curve.Evaluate(0.5, true);
        }

        public static bool IsOnCurve(this Curve curve, XYZ point, double tolerance = PointUtils.DefaultTolerance)
        {
            return curve.Distance(point) <= tolerance;
        }

        public static bool IsOnCurveByDistance(this Curve curve, XYZ point, double tolerance = PointUtils.DefaultTolerance)
        {
            return IsOnCurve(curve, point, tolerance);
        }

        public static Arc NewArc(XYZ start, XYZ end, XYZ pointOnArc)
        {
            return Arc.Create(start, end, pointOnArc);
        }

        public static Arc NewArc(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            return Arc.Create(center, radius, startAngle, endAngle, xAxis, yAxis);
        }

        /// <summary>
        /// The curve, reversed when it runs against <paramref name="direction"/>.
        /// </summary>
        public static Curve MakeCurveGoDirection(Curve curve, XYZ direction)
        {
            var vector = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            return vector.DotProduct(direction) < 0 ? curve.CreateReversed() : curve;
        }

        /// <summary>
        /// The distance between two parallel lines: from a point of the second to the first, extended without bounds.
        /// </summary>
        public static double GetDistanceBetweenParallelLines(Curve first, Curve second)
        {
            return MakeUnbound(first).Distance(second.GetEndPoint(0));
        }

        public static XYZ GetMostDistantPoint(Curve curve, IEnumerable<XYZ> points)
        {
            return points.OrderByDescending(p => MakeUnbound(curve).Distance(p)).FirstOrDefault();
        }

        /// <summary>
        /// Curves with the same end points in the same order, within the tolerance.
        /// </summary>
        public static bool IsCurvesEqual(Curve x, Curve y, double tolerance)
        {
            return x.GetEndPoint(0).IsAlmostEqualTo(y.GetEndPoint(0), tolerance)
                && x.GetEndPoint(1).IsAlmostEqualTo(y.GetEndPoint(1), tolerance)
                && GetMiddlePointOfCurve(x).IsAlmostEqualTo(GetMiddlePointOfCurve(y), tolerance);
        }

        public static bool IsCurvesEqualAnyDirection(Curve curve, IEnumerable<Curve> curves)
        {
            return curves.Any(c => IsCurvesEqual(curve, c, PointUtils.DefaultTolerance)
                || IsCurvesEqual(curve, c.CreateReversed(), PointUtils.DefaultTolerance));
        }

        /// <summary>
        /// The curves in a chain: each following curve starts where the one before it ends, reversed where needed.
        /// </summary>
        public static List<Curve> GetContiguosCurves(IEnumerable<Curve> curves)
        {
            var remaining = curves.ToList();
            var chain = new List<Curve>();
            if (remaining.Count == 0)
            {
                return chain;
            }

            chain.Add(remaining[0]);
            remaining.RemoveAt(0);
            while (remaining.Count > 0)
            {
                var end = chain.Last().GetEndPoint(1);
                var next = remaining.OrderBy(c => System.Math.Min(c.GetEndPoint(0).DistanceTo(end), c.GetEndPoint(1).DistanceTo(end))).First();
                remaining.Remove(next);
                chain.Add(next.GetEndPoint(0).DistanceTo(end) <= next.GetEndPoint(1).DistanceTo(end) ? next : next.CreateReversed());
            }

            return chain;
        }

        /// <summary>The end points of the loop's curves, in the loop's order.</summary>
        public static List<XYZ> GetEndPoints(CurveLoop loop)
        {
            return loop.SelectMany(GetEndPoints).ToList();
        }

        public static CurveArray ConvertToArray(this List<Curve> curves)
        {
            var array = new CurveArray();
            curves.ForEach(array.Append);
            return array;
        }

        /// <summary>
        /// The unit vector from the curve's start to its end.
        /// </summary>
        public static XYZ Direction(this Curve curve)
        {
            return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
        }

        public static XYZ EndPoint(this Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }

        /// <summary>
        /// How far the curve's end point (0 or 1) lies from the plane.
        /// </summary>
        public static double DistanceTo(this Curve curve, int index, Plane plane)
        {
            return Math.Abs((curve.GetEndPoint(index) - plane.Origin).DotProduct(plane.Normal));
        }
    }
}
