using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry.DataClasses;
using GarveDex.Geometry.SolidUtils;

namespace GarveDex.Geometry
{
    public static partial class IntersectionUtils
    {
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
    }
}
