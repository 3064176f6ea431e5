using Autodesk.Revit.DB;

namespace GarveDex.Geometry.DataClasses
{
    /// <summary>
    /// A point and the element it was found on.
    /// </summary>
    public class PointAndElement
    {
        public XYZ Point { get; set; }

        public Element Element { get; set; }
    }
}
