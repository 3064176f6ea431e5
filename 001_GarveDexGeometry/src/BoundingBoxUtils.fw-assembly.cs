using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class BoundingBoxUtils
    {
        /// <summary>
        /// A copy of the box: its corners, frame and state.
        /// </summary>
        public static BoundingBoxXYZ Clone(this BoundingBoxXYZ boundingBox)
        {
            return new BoundingBoxXYZ { Min = boundingBox.Min, Max = boundingBox.Max, Transform = new Transform(boundingBox.Transform), Enabled = boundingBox.Enabled };
        }
    }
}
