using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static class FaceUtils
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

        public static List<Curve> GetEdgesAsCurves(this Face face)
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

        /// <summary>
        /// The faces of the element's solids read with the options, each with the transform of the instance it
        /// comes from; curved faces too when complexFaces, else only flat ones.
        /// </summary>
        public static IList<FaceAndTransfom> GetFacesAll(Element element, Options opt, bool complexFaces)
        {
            return SolidUtilities.GetSolidsAndTransforms(element, opt)
                .SelectMany(s => s.Solid.Faces.Cast<Face>().Where(f => complexFaces || f is PlanarFace).Select(f => new FaceAndTransfom(f, s.T)))
                .ToList();
        }

        /// <summary>
        /// The faces of the element's solids (curved ones too when complexFaces), with the transform that places
        /// the first of them in the model (identity for the element's own geometry).
        /// </summary>
        public static List<Face> GetFacesAll(Element element, out Transform transform, bool complexFaces = true, bool computeReferences = false)
        {
            var solids = SolidUtilities.GetSolidsAndTransforms(element, new Options { ComputeReferences = computeReferences });
            transform = solids.FirstOrDefault()?.T ?? Transform.Identity;
            return solids.SelectMany(s => s.Solid.Faces.Cast<Face>()).Where(f => complexFaces || f is PlanarFace).ToList();
        }

        /// <summary>
        /// The faces of the element's solids (in the element's geometry coordinates).
        /// </summary>
        public static List<Face> GetFacesAll(this Element element)
        {
            return SolidUtilities.GetSolidsAndTransforms(element).SelectMany(x => x.Solid.Faces.Cast<Face>()).ToList();
        }

        /// <summary>
        /// The faces of the elements' solids, each with the transform that places it in the model.
        /// </summary>
        public static List<FaceAndTransfom> GetFacesAndTransformAll(List<Element> elements)
        {
            return elements.SelectMany(element => SolidUtilities.GetSolidsAndTransforms(element)
                    .SelectMany(x => x.Solid.Faces.Cast<Face>().Select(f => new FaceAndTransfom(f, x.T) { Element = element })))
                .ToList();
        }

        /// <summary>
        /// The faces that the point (in model coordinates) lies on.
        /// </summary>
        public static List<FaceAndTransfom> GetFacesOnPoint(List<FaceAndTransfom> faces, XYZ point, double tolerance)
        {
            return faces.Where(f => PointUtils.IsPointOnFace(f.Face, f.T == null ? point : f.T.Inverse.OfPoint(point), tolerance)).ToList();
        }

        /// <summary>
        /// The planar faces whose normals, placed by the transform, run along the direction either way, in their order
        /// along it.
        /// </summary>
        public static List<PlanarFace> FindPlannarFacesByDirection(Document doc, ref XYZ searchDirection, Transform transform, List<Face> faces)
        {
            Transform placement = transform ?? Transform.Identity;
            XYZ direction = searchDirection;
            return faces.OfType<PlanarFace>()
                .Where(f => placement.OfVector(f.FaceNormal).IsVectorsEqualAnySide(direction))
                .OrderBy(f => placement.OfPoint(f.Origin).DotProduct(direction))
                .ToList();
        }

        /// <summary>The curves of the loop's edges.</summary>
        public static List<Curve> GetEdgesAsCurves(this EdgeArray loop) => loop.Cast<Edge>().Select(e => e.AsCurve()).ToList();

        /// <summary>
        /// The edges of the face's outer loop that meet at an inner (concave) corner of it.
        /// </summary>
        public static List<Edge> GetConcaveEdges(this PlanarFace face)
        {
            var edges = face.EdgeLoops.Cast<EdgeArray>().Select(x => x.Cast<Edge>().ToList())
                .OrderByDescending(x => x.Sum(e => e.AsCurve().Length)).FirstOrDefault() ?? new List<Edge>();
            var chain = CurveUtils.GetContiguosCurves(edges.Select(x => x.AsCurve()));
            var points = chain.Select(x => x.GetEndPoint(0)).ToList();
            var normal = face.FaceNormal;
            var area = XYZ.Zero;
            for (var i = 0; i < points.Count; i++)
            {
                area += points[i].CrossProduct(points[(i + 1) % points.Count]);
            }
            var orientation = area.DotProduct(normal) >= 0 ? 1 : -1;
            var concaveCorners = new List<XYZ>();
            for (var i = 0; i < chain.Count; i++)
            {
                var next = chain[(i + 1) % chain.Count];
                var turn = (chain[i].GetEndPoint(1) - chain[i].GetEndPoint(0)).CrossProduct(next.GetEndPoint(1) - next.GetEndPoint(0)).DotProduct(normal);
                if (turn * orientation < -1e-9)
                {
                    concaveCorners.Add(chain[i].GetEndPoint(1));
                }
            }
            return edges.Where(x => concaveCorners.Any(p => p.IsAlmostEqualTo(x.AsCurve().GetEndPoint(0)) || p.IsAlmostEqualTo(x.AsCurve().GetEndPoint(1)))).ToList();
        }
    }
}
