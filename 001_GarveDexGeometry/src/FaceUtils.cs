using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class FaceUtils
    {
        /// <summary>
        /// The normal of a planar face; a cylindrical face has none without a point (null).
        /// </summary>
        public static XYZ GetNormal(this Face face)
        {
            return (face as PlanarFace)?.FaceNormal;
        }

        /// <summary>
        /// The face's normal taken through <paramref name="transform"/> (none: as it is), as a unit vector when
        /// <paramref name="normalize"/> is set.
        /// </summary>
        public static XYZ GetNormal(Face face, Transform transform, bool normalize)
        {
            var normal = GetNormal(face);
            if (normal == null)
            {
                return null;
            }

            normal = (transform ?? Transform.Identity).OfVector(normal);
            return normalize ? normal.Normalize() : normal;
        }

        /// <summary>
        /// The normal of the face at <paramref name="point"/>: a cylindrical face's points away from its axis there.
        /// </summary>
        public static XYZ GetNormal(Face face, XYZ point)
        {
            if (face is CylindricalFace cylindrical)
            {
                var axis = cylindrical.Axis.Normalize();
                var fromAxis = point - cylindrical.Origin;
                return (fromAxis - axis * fromAxis.DotProduct(axis)).Normalize();
            }

            return GetNormal(face);
        }

        public static XYZ GetNotTransformedOrigin(this Face face)
        {
            return (face as PlanarFace)?.Origin ?? (face as CylindricalFace)?.Origin;
        }

        /// <summary>
        /// The mean of the corner points of the face's edges, taken through <paramref name="transform"/> (none: as they are).
        /// </summary>
        public static XYZ GetFaceCenter(Face face, Transform transform = null)
        {
            var center = PointUtils.GetMiddlePoint(GetPointsOfFaceEadges(face));
            return (transform ?? Transform.Identity).OfPoint(center);
        }

        public static List<Edge> GetEdges(this Face face)
        {
            return face.EdgeLoops.SelectMany(loop => loop).ToList();
        }

        public static List<Edge> GetEdges(List<Face> faces)
        {
            return faces.SelectMany(GetEdges).ToList();
        }

        public static List<Curve> GetEdgesAsCurves(Face face)
        {
            return GetEdges(face).Select(e => e.AsCurve()).ToList();
        }

        public static List<XYZ> GetPointsOfFaceEadges(this Face face)
        {
            return PointUtils.GetDistinctPoints(GetEdgesAsCurves(face).SelectMany(CurveUtils.GetEndPoints).ToList());
        }

        public static List<XYZ> GetPointsOfFaceEadges(this IEnumerable<Face> faces)
        {
            return PointUtils.GetDistinctPoints(faces.SelectMany(GetPointsOfFaceEadges).ToList());
        }

        public static List<Face> GetFacesOnPoint(List<Face> faces, XYZ point, double tolerance)
        {
            return faces.Where(f => PointUtils.IsPointOnFace(f, point, tolerance)).ToList();
        }
    }
}
