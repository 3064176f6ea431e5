using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// The box around the elements of a horizontal element of the frame (an additional horizontal element), which
    /// the frame's noggings keep out of.
    /// </summary>
    public class OrientedBoundingBoxFromElements
    {
        public BoundingBoxXYZ Box { get; set; }
    }
}
