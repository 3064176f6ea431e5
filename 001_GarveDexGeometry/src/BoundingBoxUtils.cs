using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Geometry
{
    public static class BoundingBoxUtils
    {
        /// <summary>
        /// The outline between the box's corners; null where there is no box.
        /// </summary>
        public static Outline GetOutline(this BoundingBoxXYZ boundingBox)
        {
            return boundingBox == null ? null : new Outline(boundingBox.Min, boundingBox.Max);
        }

        /// <summary>
        /// The element's box as the view shows it (the model's where no view is given).
        /// </summary>
        public static BoundingBoxXYZ GetBoundingBox(Element element, View view = null)
        {
            return element?.get_BoundingBox(view);
        }

        /// <summary>
        /// Makes the two corners the smallest and the largest of their coordinates.
        /// </summary>
        public static void FixBBoxMinMax(ref XYZ min, ref XYZ max)
        {
            var low = new XYZ(Math.Min(min.X, max.X), Math.Min(min.Y, max.Y), Math.Min(min.Z, max.Z));
            max = new XYZ(Math.Max(min.X, max.X), Math.Max(min.Y, max.Y), Math.Max(min.Z, max.Z));
            min = low;
        }

        /// <summary>
        /// The middle of the element's box; null where it has none.
        /// </summary>
        public static XYZ GetBoundingBoxMidPoint(this Element element)
        {
            var box = GetBoundingBox(element, null);
            return box == null ? null : (box.Min + box.Max) / 2.0;
        }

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

        /// <summary>
        /// A copy of the box: its corners, frame and state.
        /// </summary>
        public static BoundingBoxXYZ Clone(this BoundingBoxXYZ boundingBox)
        {
            return new BoundingBoxXYZ { Min = boundingBox.Min, Max = boundingBox.Max, Transform = new Transform(boundingBox.Transform), Enabled = boundingBox.Enabled };
        }

        /// <summary>
        /// The outline around the bounding boxes of the elements; null where none has one.
        /// </summary>
        public static Outline GetOutline(List<Element> elements)
        {
            var boxes = elements.Select(e => e.get_BoundingBox(null)).Where(b => b != null).ToList();
            if (boxes.Count == 0)
                return null;
            return new Outline(new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), boxes.Min(b => b.Min.Z)),
                new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), boxes.Max(b => b.Max.Z)));
        }
    }
}
