using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static class ProjectionUtils
    {
        public static XYZ PointProjectionOnPlane(this Plane plane, XYZ point)
        {
            return point - plane.Normal * plane.Normal.DotProduct(point - plane.Origin);
        }

        public static XYZ PointProjectionOnPlane(XYZ normal, XYZ origin, XYZ point)
        {
            return PointProjectionOnPlane(Plane.CreateByNormalAndOrigin(normal, origin), point);
        }

        public static Line LineProjectationOnPlane(Plane plane, Line line)
        {
            return LineUtils.NewLineBound(PointProjectionOnPlane(plane, line.GetEndPoint(0)), PointProjectionOnPlane(plane, line.GetEndPoint(1)));
        }

        /// <summary>
        /// The nearest point of the curve; a bound curve gives at most its end point.
        /// </summary>
        public static XYZ GetPointProjected(this Curve curve, XYZ point)
        {
            return curve.Project(point)?.XYZPoint;
        }

        /// <summary>
        /// The foot of the perpendicular from the point to the curve extended without bounds, so it may lie past the
        /// curve's ends.
        /// </summary>
        public static XYZ GetPointProjectedPerpendicular(Curve curve, XYZ point)
        {
            return GetPointProjected(CurveUtils.MakeUnbound(curve), point);
        }

        public static XYZ GetPointProjectedWith90Deg(Curve curve, XYZ point)
        {
            return GetPointProjectedPerpendicular(curve, point);
        }

        /// <summary>
        /// The point projected on the face; null where its projection falls outside the face.
        /// </summary>
        public static XYZ GetPointProjected(Face face, XYZ point)
        {
            return face?.Project(point)?.XYZPoint;
        }
    }
}
