using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static class PointUtils
    {
        public const double DefaultTolerance = 0.0001;

        public static bool IsTwoPointsEqual(this XYZ a, XYZ b)
        {
            return a.IsAlmostEqualTo(b, DefaultTolerance);
        }

        /// <summary>
        /// Points whose X, Y and Z each differ by less than the tolerance.
        /// </summary>
        public static bool IsTwoPointsEqualByDoubleComparison(this XYZ a, XYZ b, double tolerance)
        {
            return Math.Abs(a.X - b.X) < tolerance && Math.Abs(a.Y - b.Y) < tolerance && Math.Abs(a.Z - b.Z) < tolerance;
        }

        public static XYZ GetXYZWithZ(this XYZ point, double z = 0)
        {
            return new XYZ(point.X, point.Y, z);
        }

        public static XYZ GetMiddlePoint(XYZ a, XYZ b)
        {
            return (a + b) / 2;
        }

        public static XYZ GetMiddlePoint(List<XYZ> points)
        {
            return points.Aggregate(XYZ.Zero, (sum, p) => sum + p) / points.Count;
        }

        /// <summary>
        /// The distance between the points measured along <paramref name="direction"/>; <paramref name="defaultValue"/>
        /// where a point is missing.
        /// </summary>
        public static double GetDistance(this XYZ a, XYZ b, XYZ direction, double defaultValue = 0)
        {
            if (a == null || b == null)
            {
                return defaultValue;
            }

            return Math.Abs(GetDistanceInVerctorWithSign(a, b, direction));
        }

        /// <summary>
        /// The point of <paramref name="points"/> nearest to <paramref name="a"/> measured along
        /// <paramref name="direction"/>, on either side; null where there is none.
        /// </summary>
        public static XYZ GetClosestPointAnyDirection(this XYZ a, XYZ direction, IEnumerable<XYZ> points)
        {
            return points.OrderBy(p => a.GetDistance(p, direction)).FirstOrDefault();
        }

        /// <summary>
        /// How far <paramref name="b"/> lies beyond <paramref name="a"/> along <paramref name="direction"/>: negative when
        /// it lies behind.
        /// </summary>
        public static double GetDistanceInVerctorWithSign(this XYZ a, XYZ b, XYZ direction)
        {
            return (b - a).DotProduct(direction.Normalize());
        }

        /// <summary>
        /// The extent of the points along <paramref name="direction"/>.
        /// </summary>
        public static double GetDimensionInVector(List<XYZ> points, XYZ direction)
        {
            var unit = direction.Normalize();
            var values = points.Select(p => p.DotProduct(unit)).ToList();
            return values.Max() - values.Min();
        }

        /// <summary>
        /// The length along <paramref name="destination"/> whose share along <paramref name="source"/> is
        /// <paramref name="distance"/>.
        /// </summary>
        public static double ConvertDistanceInSrcVectorToDistanceInDestVector(double distance, XYZ source, XYZ destination)
        {
            return distance / Math.Abs(source.Normalize().DotProduct(destination.Normalize()));
        }

        /// <summary>
        /// The share along <paramref name="destination"/> of a length <paramref name="distance"/> along
        /// <paramref name="source"/>.
        /// </summary>
        public static double ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(double distance, XYZ source, XYZ destination)
        {
            return distance * Math.Abs(source.Normalize().DotProduct(destination.Normalize()));
        }

        public static List<XYZ> SortPointsInDirection(List<XYZ> points, XYZ direction)
        {
            return points.OrderBy(p => p.DotProduct(direction)).ToList();
        }

        public static List<XYZ> GetDistinctPoints(this List<XYZ> points)
        {
            var distinct = new List<XYZ>();
            foreach (var point in points)
            {
                if (!distinct.Any(p => IsTwoPointsEqualByDoubleComparison(p, point, DefaultTolerance)))
                {
                    distinct.Add(point);
                }
            }

            return distinct;
        }

        public static XYZ GetNearestPoint(XYZ point, IEnumerable<XYZ> points)
        {
            return points.OrderBy(p => p.DistanceTo(point)).FirstOrDefault();
        }

        public static XYZ GetClossetPointTo(this XYZ point, IEnumerable<XYZ> points)
        {
            return GetNearestPoint(point, points);
        }

        public static XYZ GetMostDistantPoint(List<XYZ> points, XYZ point)
        {
            return points.OrderByDescending(p => p.DistanceTo(point)).FirstOrDefault();
        }

        /// <summary>
        /// The two points of the list that are farthest apart.
        /// </summary>
        public static List<XYZ> GetMostDistantTwoPoints(List<XYZ> points)
        {
            return GetPairs(points, points).OrderByDescending(pair => pair[0].DistanceTo(pair[1])).FirstOrDefault();
        }

        /// <summary>
        /// The two different points of the list that are nearest to each other.
        /// </summary>
        public static List<XYZ> GetNearestTwoPoints(List<XYZ> points)
        {
            return GetPairs(points, points).OrderBy(pair => pair[0].DistanceTo(pair[1])).FirstOrDefault();
        }

        /// <summary>
        /// A point of each list, the two nearest to each other.
        /// </summary>
        public static List<XYZ> GetNearestTwoPoints(List<XYZ> points1, List<XYZ> points2)
        {
            return points1.SelectMany(a => points2.Select(b => new List<XYZ> { a, b }))
                .OrderBy(pair => pair[0].DistanceTo(pair[1])).FirstOrDefault();
        }

        private static IEnumerable<List<XYZ>> GetPairs(List<XYZ> first, List<XYZ> second)
        {
            for (int i = 0; i < first.Count; i++)
            {
                for (int j = i + 1; j < second.Count; j++)
                {
                    yield return new List<XYZ> { first[i], second[j] };
                }
            }
        }

        /// <summary>
        /// True when the point, projected on the curve's line, falls between the curve's ends.
        /// </summary>
        public static bool IsPointInBoundLimits(XYZ point, Curve curve)
        {
            var start = curve.GetEndPoint(0);
            var vector = curve.GetEndPoint(1) - start;
            double along = (point - start).DotProduct(vector.Normalize());
            return along > -DefaultTolerance && along < vector.GetLength() + DefaultTolerance;
        }

        /// <summary>
        /// True when the point lies on the face's plane within the tolerance and inside its outer boundary.
        /// </summary>
        public static bool IsPointOnFace(Face face, XYZ point, double tolerance)
        {
            if (!(face is PlanarFace planarFace)
                || Math.Abs(planarFace.FaceNormal.DotProduct(point - planarFace.Origin)) > tolerance)
            {
                return false;
            }

            if (face.EdgeLoops.IsEmpty)
            {
                return false;
            }

            var loop = face.EdgeLoops[0].Select(e => e.AsCurve().GetEndPoint(0)).ToList();
            if (loop.Count < 3)
            {
                return false;
            }

            var x = planarFace.XVector;
            var y = planarFace.YVector;
            bool inside = false;
            for (int i = 0, j = loop.Count - 1; i < loop.Count; j = i++)
            {
                double xi = (loop[i] - point).DotProduct(x), yi = (loop[i] - point).DotProduct(y);
                double xj = (loop[j] - point).DotProduct(x), yj = (loop[j] - point).DotProduct(y);
                if (Math.Abs((loop[i] - point).CrossProduct(loop[j] - point).GetLength()) < tolerance
                    && (loop[i] - point).DotProduct(loop[j] - point) <= 0)
                {
                    return true;
                }

                if ((yi > 0) != (yj > 0) && 0 < xi + (0 - yi) * (xj - xi) / (yj - yi))
                {
                    inside = !inside;
                }
            }

            return inside;
        }

        public static bool IsPointOnFaceByPointDoubleCompare(Face face, XYZ point, double tolerance)
        {
            return IsPointOnFace(face, point, tolerance);
        }

        public static List<XYZ> GetDistinctPoints(this List<XYZ> points, IEqualityComparer<XYZ> comparer)
        {
            return points.Distinct(comparer).ToList();
        }

        /// <summary>
        /// The distance between the points; <paramref name="defaultValue"/> where a point is missing.
        /// </summary>
        public static double GetDistance(this XYZ a, XYZ b, double defaultValue = 0)
        {
            return a == null || b == null ? defaultValue : a.DistanceTo(b);
        }
    }
}
