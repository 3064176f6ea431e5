using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class PlaneUtils
    {
        public static Plane NewPlane(XYZ normal, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }

        public static Plane GetPlane(this PlanarFace face)
        {
            return NewPlane(face.FaceNormal, face.Origin);
        }

        /// <summary>
        /// Signed distance from the plane: <paramref name="signInBack"/> behind it (against the normal),
        /// <paramref name="signIfInFront"/> in front of it.
        /// </summary>
        public static double GetDistanceToPlaneWithRegardOfPlaneNormal(XYZ point, Plane plane, int signInBack, int signIfInFront)
        {
            double distance = plane.Normal.DotProduct(point - plane.Origin);
            return System.Math.Abs(distance) * (distance > 0 ? signIfInFront : signInBack);
        }

        /// <summary>
        /// True when the point lies on the side the plane's normal points to, farther than <paramref name="treshold"/>;
        /// a point on the plane counts as in front when <paramref name="checkIfPointIsOnPlane"/> is set.
        /// </summary>
        public static bool IsPointInFrontOfPlaneByNormal(XYZ point, Plane plane, bool checkIfPointIsOnPlane = false, double treshold = PointUtils.DefaultTolerance)
        {
            double distance = plane.Normal.DotProduct(point - plane.Origin);
            return checkIfPointIsOnPlane ? distance > -treshold : distance > treshold;
        }

        public static bool IsOnPlane(this Plane plane, XYZ point, double treshold = PointUtils.DefaultTolerance)
        {
            return System.Math.Abs(plane.Normal.DotProduct(point - plane.Origin)) <= treshold;
        }

        /// <summary>
        /// 1 in front of the plane (the side its normal points to), -1 behind it, 0 on it.
        /// </summary>
        public static int PointSideOfPlane(Plane plane, XYZ point)
        {
            double distance = plane.Normal.DotProduct(point - plane.Origin);
            return System.Math.Abs(distance) < PointUtils.DefaultTolerance ? 0 : System.Math.Sign(distance);
        }

        /// <summary>
        /// A planar face lies on the plane when it is parallel to it and its origin is on it.
        /// </summary>
        public static bool IsFaceOnPlane(Face face, Plane plane)
        {
            return face is PlanarFace planarFace && VectorUtils.IsVectorsEqualAnySide(planarFace.FaceNormal, plane.Normal)
                && System.Math.Abs(plane.Normal.DotProduct(planarFace.Origin - plane.Origin)) < PointUtils.DefaultTolerance;
        }
    }
}
