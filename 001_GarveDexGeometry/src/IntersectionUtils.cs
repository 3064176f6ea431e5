using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry.DataClasses;
using GarveDex.Geometry.SolidUtils;

namespace GarveDex.Geometry
{
    /// <summary>
    /// How curves are taken when they are intersected: as they are, or extended without bounds.
    /// </summary>
    public enum CurveToCurveIntersectionType
    {
        Bound,
        Unbound,
    }

    public static class IntersectionUtils
    {
        private const double Tolerance = PointUtils.DefaultTolerance;

        /// <summary>
        /// The points where the curves meet: Overlap with the points when they cross or touch, Equal for the same
        /// line, Subset/Superset where one lies along the other, Disjoint otherwise.
        /// </summary>
        public static SetComparisonResult GetIntersections(Curve first, Curve second, out List<XYZ> points)
        {
            points = new List<XYZ>();
            var a = Segments(first);
            var b = Segments(second);
            if (IsCurvesSubsetOrEqual(second, first) && IsCurvesSubsetOrEqual(first, second))
            {
                return SetComparisonResult.Equal;
            }

            if (IsCurvesSubsetOrEqual(second, first))
            {
                return SetComparisonResult.Subset;
            }

            if (IsCurvesSubsetOrEqual(first, second))
            {
                return SetComparisonResult.Superset;
            }

            foreach (var sa in a)
            {
                foreach (var sb in b)
                {
                    var p = SegmentIntersection(sa.Item1, sa.Item2, sb.Item1, sb.Item2, first.IsBound, second.IsBound);
                    if (p != null && !points.Any(x => x.IsAlmostEqualTo(p, Tolerance)))
                    {
                        points.Add(p);
                    }
                }
            }

            return points.Count > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }

        public static XYZ GetCurvesIntersectionPoint(this Curve first, Curve second)
        {
            return GetIntersections(first, second, out var points) == SetComparisonResult.Overlap ? points[0] : null;
        }

        public static XYZ GetIntersectPointFirst(Curve first, Curve second)
        {
            return GetCurvesIntersectionPoint(first, second);
        }

        public static XYZ GetLinesIntersectionPoint(Line first, Line second, CurveToCurveIntersectionType type = CurveToCurveIntersectionType.Bound)
        {
            if (type == CurveToCurveIntersectionType.Unbound)
            {
                return GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(first), CurveUtils.MakeUnbound(second));
            }

            return GetCurvesIntersectionPoint(first, second);
        }

        /// <summary>
        /// The crossing of the lines through (start1, end1) and (start2, end2), extended without bounds; null for
        /// parallel or skew lines.
        /// </summary>
        public static XYZ LineLineIntersection(XYZ start1, XYZ end1, XYZ start2, XYZ end2)
        {
            return SegmentIntersection(start1, end1, start2, end2, false, false);
        }

        /// <summary>
        /// Where the curve passes through the plane; null when it doesn't. With <paramref name="unbound"/> the curve is
        /// extended first.
        /// </summary>
        public static XYZ CurvePlaneIntersection(Curve curve, Plane plane, bool unbound = false)
        {
            if (unbound)
            {
                curve = CurveUtils.MakeUnbound(curve);
            }

            foreach (var segment in Segments(curve))
            {
                var p = LinePlane(plane, segment.Item1, segment.Item2, curve.IsBound);
                if (p != null)
                {
                    return p;
                }
            }

            return null;
        }

        /// <summary>
        /// Where the line through <paramref name="start"/> and <paramref name="end"/> passes through the plane.
        /// </summary>
        public static XYZ LinePlaneIntersection(Plane plane, XYZ start, XYZ end)
        {
            return LinePlane(plane, start, end, false);
        }

        /// <summary>
        /// The line along which two planes meet; null for parallel planes.
        /// </summary>
        public static Line PlanePlaneIntersection(Plane first, Plane second)
        {
            var direction = first.Normal.CrossProduct(second.Normal);
            if (direction.GetLength() < Tolerance)
            {
                return null;
            }

            var inFirst = direction.CrossProduct(first.Normal);
            var point = LinePlane(second, first.Origin, first.Origin + inFirst, false);
            return point == null ? null : Line.CreateUnbound(point, direction.Normalize());
        }

        /// <summary>
        /// True when every point of <paramref name="part"/> lies on <paramref name="whole"/>.
        /// </summary>
        public static bool IsCurvesSubsetOrEqual(Curve part, Curve whole)
        {
            var points = part.IsBound ? Sample(part) : null;
            if (points == null)
            {
                return !whole.IsBound && part is Line pl && whole is Line wl
                    && VectorUtils.IsVectorsEqualAnySide(pl.Direction, wl.Direction) && whole.Distance(pl.Origin) < Tolerance;
            }

            return points.Concat(new[] { part.Evaluate(0.5, true) }).All(p => whole.Distance(p) < Tolerance);
        }

        /// <summary>
        /// True when the curves cross, touch or overlap; <paramref name="unbound"/> extends them first.
        /// </summary>
        public static bool IsCurvesIntersectingInAnyWay(this Curve first, Curve second, bool unbound = false)
        {
            if (unbound)
            {
                first = CurveUtils.MakeUnbound(first);
                second = CurveUtils.MakeUnbound(second);
            }

            return GetIntersections(first, second, out _) != SetComparisonResult.Disjoint;
        }

        private static List<Tuple<XYZ, XYZ>> Segments(Curve curve)
        {
            if (curve is Line line)
            {
                return new List<Tuple<XYZ, XYZ>> { Tuple.Create(line.IsBound ? line.GetEndPoint(0) : line.Origin, line.IsBound ? line.GetEndPoint(1) : line.Origin + line.Direction) };
            }

            var points = Sample(curve);
            return points.Zip(points.Skip(1), Tuple.Create).ToList();
        }

        /// <summary>
        /// Points along a bound curve: its ends, and 16 even steps between them for a curve that isn't a line.
        /// </summary>
        private static List<XYZ> Sample(Curve curve)
        {
            int steps = curve is Line ? 1 : 16;
            return Enumerable.Range(0, steps + 1).Select(i => curve.Evaluate((double)i / steps, true)).ToList();
        }

        private static XYZ SegmentIntersection(XYZ p1, XYZ p2, XYZ q1, XYZ q2, bool boundP, bool boundQ)
        {
            var u = p2 - p1;
            var v = q2 - q1;
            var w = p1 - q1;
            double a = u.DotProduct(u), b = u.DotProduct(v), c = v.DotProduct(v), d = u.DotProduct(w), e = v.DotProduct(w);
            double denominator = a * c - b * b;
            if (Math.Abs(denominator) < 1e-12 * a * c)
            {
                return null;
            }

            double s = (b * e - c * d) / denominator;
            double t = (a * e - b * d) / denominator;
            double tolS = Tolerance / Math.Sqrt(a), tolT = Tolerance / Math.Sqrt(c);
            if ((boundP && (s < -tolS || s > 1 + tolS)) || (boundQ && (t < -tolT || t > 1 + tolT)))
            {
                return null;
            }

            var onP = p1 + u * s;
            var onQ = q1 + v * t;
            return onP.DistanceTo(onQ) < Tolerance ? onP : null;
        }

        private static XYZ LinePlane(Plane plane, XYZ start, XYZ end, bool bound)
        {
            var direction = end - start;
            double denominator = plane.Normal.DotProduct(direction);
            if (Math.Abs(denominator) < 1e-12)
            {
                return null;
            }

            double t = plane.Normal.DotProduct(plane.Origin - start) / denominator;
            double tolerance = Tolerance / direction.GetLength();
            if (bound && (t < -tolerance || t > 1 + tolerance))
            {
                return null;
            }

            return start + direction * t;
        }

        /// <summary>
        /// The points where the curve (in model coordinates) crosses the faces of the solid that <paramref name="transform"/>
        /// places in the model; only the first found when <paramref name="firstOnly"/>.
        /// </summary>
        public static List<FaceAndPoint> FindIntersectionsWithFaces(Solid solid, Curve curve, Transform transform = null,
            bool firstOnly = false)
        {
            var result = new List<FaceAndPoint>();
            var curveInSolid = transform == null ? curve : curve.CreateTransformed(transform.Inverse);
            foreach (Face face in solid.Faces)
            {
                if (face.Intersect(curveInSolid, out var intersections) != SetComparisonResult.Overlap || intersections == null)
                {
                    continue;
                }

                foreach (IntersectionResult intersection in intersections)
                {
                    var point = transform == null ? intersection.XYZPoint : transform.OfPoint(intersection.XYZPoint);
                    result.Add(new FaceAndPoint(new FaceAndTransfom(face, transform), point));
                    if (firstOnly)
                    {
                        return result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The points where the line crosses the faces of the element's solids.
        /// </summary>
        public static List<FaceAndPoint> FindIntersectionsWithFaces(Line line, Element element)
        {
            var result = new List<FaceAndPoint>();
            foreach (var solidAndTransform in SolidUtilities.GetSolidsAndTransforms(element))
            {
                result.AddRange(FindIntersectionsWithFaces(solidAndTransform.Solid, line, solidAndTransform.T));
            }

            return result;
        }

        /// <summary>The points where the curve meets the face; empty where it doesn't.</summary>
        public static List<XYZ> GetIntersections(Curve curve, Face face)
        {
            face.Intersect(curve, out IntersectionResultArray results);
            return results == null ? new List<XYZ>() : results.Cast<IntersectionResult>().Select(r => r.XYZPoint).ToList();
        }

        /// <summary>The point where the curves meet, placed by the transform where one is given; null where they don't meet.</summary>
        public static XYZ GetCurvesIntersectionPoint(Curve first, Curve second, Transform transform)
        {
            XYZ point = GetCurvesIntersectionPoint(first, second);
            return point == null || transform == null ? point : transform.OfPoint(point);
        }

        /// <summary>
        /// The points where the line crosses the faces of the element's solids (read with the options), in their order
        /// along the line; <paramref name="faces"/> gets the face of each point, <paramref name="transform"/> that of
        /// the first solid. Null where the element has no solids.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethodEPP(Line line, Element element, ref List<Face> faces, ref Transform transform, Options options)
        {
            List<SolidAndTransform> solids = SolidUtilities.GetSolidsAndTransforms(element, options);
            if (solids.Count == 0)
            {
                return null;
            }
            transform = solids[0].T;
            XYZ start = line.IsBound ? line.GetEndPoint(0) : line.Origin;
            List<FaceAndPoint> hits = solids.SelectMany(s => FindIntersectionsWithFaces(s.Solid, line, s.T))
                .OrderBy(h => h.Point.DistanceTo(start)).ToList();
            faces = hits.Select(h => h.Face.Face).ToList();
            return hits.Select(h => h.Point).ToList();
        }

        /// <summary>
        /// The points where the line meets the face.
        /// </summary>
        public static List<XYZ> FindIntersectionMethod(Line line, Face face)
        {
            if (face.Intersect(line, out var results) != SetComparisonResult.Overlap || results == null)
            {
                return new List<XYZ>();
            }

            return results.Cast<IntersectionResult>().Select(r => r.XYZPoint).ToList();
        }
    }
}
