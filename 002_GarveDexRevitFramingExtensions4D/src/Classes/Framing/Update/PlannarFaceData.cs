/*
 * Holds a Revit XYZ normal vector and an XYZ origin point; both are set together by the
 * constructor and can be replaced separately through the properties.
 */
using Autodesk.Revit.DB;
namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class PlannarFaceData
    {
        private Transform _t;
        private XYZ _normal;
        private XYZ _origin;

        public XYZ Normal
        {
            get
            {
                return _normal;
            }
            set
            {
                _normal = value;
            }
        }
        public XYZ Origin { get => _origin; set => _origin = value; }

        /// <summary>
        /// Stores both values as given, with no null check and no normalizing of the normal.
        /// </summary>
        public PlannarFaceData(XYZ normal, XYZ origin)
        {
            _normal = normal;
            _origin = origin;
        }
    }
}
