using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class BoundingBoxUtils
    {
        /// <summary>
        /// The element's box projected on the curve: the points of the curve where the box's corners lying farthest
        /// back and forward along it project; empty where the element has no box.
        /// </summary>
        public static List<XYZ> GetBoundingBoxPointsOnCurve(Element element, Curve curve)
        {
            BoundingBoxXYZ box = GetBoundingBox(element, null);
            if (box == null)
            {
                return new List<XYZ>();
            }
            var corners = new List<XYZ>();
            for (int corner = 0; corner < 8; corner++)
            {
                corners.Add(new XYZ((corner & 1) == 0 ? box.Min.X : box.Max.X, (corner & 2) == 0 ? box.Min.Y : box.Max.Y, (corner & 4) == 0 ? box.Min.Z : box.Max.Z));
            }
            List<XYZ> projected = corners.Select(c => ProjectionUtils.GetPointProjected(curve, c)).ToList();
            XYZ direction = (curve as Line)?.Direction ?? VectorUtils.GetVectorOfCurve(curve);
            return new List<XYZ>
            {
                projected.OrderBy(p => p.DotProduct(direction)).First(),
                projected.OrderByDescending(p => p.DotProduct(direction)).First()
            };
        }
    }
}
