using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.StorageClasses
{
    /// <summary>
    /// A family instance with its location curve, and the plane that curve was taken in (a truss's location line plane).
    /// </summary>
    public class FamilyInstanceCurve
    {
        public FamilyInstanceCurve()
        {
        }

        public FamilyInstanceCurve(FamilyInstance instanceElement, Curve curveOfInstance, Plane plane)
        {
            InstanceElement = instanceElement;
            CurveOfInstance = curveOfInstance;
            Plane = plane;
        }

        public FamilyInstance InstanceElement { get; set; }

        public Curve CurveOfInstance { get; set; }

        public Plane Plane { get; set; }
    }
}
