using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class FaceUtils
    {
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
    }
}
