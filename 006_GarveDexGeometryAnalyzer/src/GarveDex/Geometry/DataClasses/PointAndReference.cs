using Autodesk.Revit.DB;

namespace GarveDex.Geometry.DataClasses
{
    /// <summary>
    /// A point and the reference a dimension can take there.
    /// </summary>
    public class PointAndReference
    {
        public PointAndReference(XYZ point, Reference reference)
        {
            Point = point;
            Reference = reference;
        }

        public XYZ Point { get; }

        public Reference Reference { get; }
    }
}
