using System;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class BoundingBoxUtils
    {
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
    }
}
