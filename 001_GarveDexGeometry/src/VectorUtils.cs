using Autodesk.Revit.DB;
using GarveDex.Utilities;

namespace GarveDex.Geometry
{
    public static class VectorUtils
    {
        public const double DefaultTolerance = 0.0001;

        /// <summary>
        /// The unit vector from <paramref name="start"/> to <paramref name="end"/>.
        /// </summary>
        public static XYZ GetVector(XYZ start, XYZ end)
        {
            return (end - start).Normalize();
        }

        /// <summary>
        /// The unit vector from the first end of the curve to the second; an unbound line (a dimension's) has no
        /// ends, so its direction.
        /// </summary>
        public static XYZ GetVectorOfCurve(this Curve curve)
        {
            return curve is Line line && !line.IsBound ? line.Direction : GetVector(curve.GetEndPoint(0), curve.GetEndPoint(1));
        }

        /// <summary>
        /// The unit vector of the curve that leaves from its end nearest to <paramref name="point"/>.
        /// </summary>
        public static XYZ GetVectorFromPoint(this Curve curve, XYZ point, bool normalize)
        {
            var start = curve.GetEndPoint(0);
            var end = curve.GetEndPoint(1);
            var vector = start.DistanceTo(point) <= end.DistanceTo(point) ? end - start : start - end;
            return normalize ? vector.Normalize() : vector;
        }

        /// <summary>
        /// The vector from <paramref name="start"/> to <paramref name="end"/> in the XY plane, as a unit vector.
        /// </summary>
        public static XYZ Get2DVector(XYZ end, XYZ start)
        {
            return new XYZ(end.X - start.X, end.Y - start.Y, 0).Normalize();
        }

        public static XYZ GetCrossProduct(XYZ v1, XYZ v2)
        {
            return v1.CrossProduct(v2);
        }

        /// <summary>
        /// The vector projected on the plane: what is left of it without its component along the plane's normal.
        /// </summary>
        public static XYZ GetVectorOnPlane(XYZ vector, Plane plane)
        {
            var normal = plane.Normal.Normalize();
            return vector - normal * vector.DotProduct(normal);
        }

        public static bool IsZero(XYZ vector)
        {
            return vector.GetLength() < DefaultTolerance;
        }

        public static bool IsVectorsEqual(this XYZ v1, XYZ v2, double tolerance = DefaultTolerance)
        {
            return v1.Normalize().IsAlmostEqualTo(v2.Normalize(), tolerance);
        }

        /// <summary>
        /// Parallel vectors, pointing the same way or opposite.
        /// </summary>
        public static bool IsVectorsEqualAnySide(this XYZ v1, XYZ v2)
        {
            return v1 != null && v2 != null && (IsVectorsEqual(v1, v2) || IsVectorsEqual(v1, v2.Negate()));
        }

        /// <summary>
        /// The vectors' coordinates are equal, or equal to the other's negated ones, within the tolerance.
        /// </summary>
        public static bool IsVectorsEqualAnySideByPointCompare(this XYZ v1, XYZ v2, double tolerance)
        {
            return v2 != null && (PointUtils.IsTwoPointsEqualByDoubleComparison(v1, v2, tolerance)
                || PointUtils.IsTwoPointsEqualByDoubleComparison(v1, v2.Negate(), tolerance));
        }

        public static bool IsVectorsPerpendicular(this XYZ v1, XYZ v2)
        {
            return System.Math.Abs(v1.Normalize().DotProduct(v2.Normalize())) < DefaultTolerance;
        }

        /// <summary>
        /// True when the vector has a component along <paramref name="side"/> larger than <paramref name="tolerance"/>.
        /// </summary>
        public static bool IsVectorPointingToSide(this XYZ vector, XYZ side, double tolerance = DefaultTolerance)
        {
            return vector.Normalize().DotProduct(side.Normalize()) > tolerance;
        }

        public static bool IsHorizontal(XYZ vector)
        {
            return IsVectorsPerpendicular(vector, XYZ.BasisZ);
        }

        public static bool IsVertical(this XYZ vector)
        {
            return IsVectorsEqualAnySide(vector, XYZ.BasisZ);
        }

        /// <summary>
        /// True when <paramref name="to"/> is to the left of <paramref name="dir"/>, looking against the normal.
        /// </summary>
        public static bool isOnTheLeftByPlane(XYZ dir, XYZ to, XYZ normal)
        {
            return dir.CrossProduct(to).DotProduct(normal) > 0;
        }

        public static bool isOnTheLeftByCrossProduct(XYZ dir, XYZ to, XYZ normal)
        {
            return isOnTheLeftByPlane(dir, to, normal);
        }

        /// <summary>
        /// The first vector, or the second where the first is not given.
        /// </summary>
        public static XYZ PickVector(XYZ first, XYZ second)
        {
            return first ?? second;
        }

        /// <summary>
        /// The unit vector halfway between the two.
        /// </summary>
        public static XYZ GetVectorBetweenVectors(this XYZ v1, XYZ v2)
        {
            return (v1.Normalize() + v2.Normalize()).Normalize();
        }

        /// <summary>
        /// The unit vector in the plane of <paramref name="normal"/> that is perpendicular to <paramref name="vector"/>.
        /// </summary>
        public static XYZ GetPerpendicularVectorToVectorInPlane(XYZ vector, XYZ normal)
        {
            return normal.CrossProduct(vector).Normalize();
        }

        /// <summary>
        /// The unit vector perpendicular to the line in its vertical plane, pointing up; horizontal (X) for a vertical
        /// line.
        /// </summary>
        public static XYZ GetPerpendicularVectorToCurveUp(Line line)
        {
            var direction = line.Direction.Normalize();
            if (IsVertical(direction))
            {
                return XYZ.BasisX;
            }

            return (XYZ.BasisZ - direction * direction.DotProduct(XYZ.BasisZ)).Normalize();
        }

        /// <summary>The normal of the host's frame: a wall's orientation, else up.</summary>
        public static XYZ GetHostObjectNormal(this HostObject host)
        {
            return new FrameVectors(host).Normal;
        }

        /// <summary>
        /// Neither level nor vertical.
        /// </summary>
        public static bool IsSlopedButNotVertical(this XYZ vector)
        {
            return vector != null && !vector.IsZeroLength() && !IsHorizontal(vector) && !IsVertical(vector);
        }
    }
}
