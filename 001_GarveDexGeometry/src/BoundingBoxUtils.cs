using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class BoundingBoxUtils
    {
        /// <summary>
        /// The outline between the box's corners; null where there is no box.
        /// </summary>
        public static Outline GetOutline(this BoundingBoxXYZ boundingBox)
        {
            return boundingBox == null ? null : new Outline(boundingBox.Min, boundingBox.Max);
        }
    }
}
