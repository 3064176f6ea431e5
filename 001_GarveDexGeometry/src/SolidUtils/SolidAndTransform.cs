using Autodesk.Revit.DB;

namespace GarveDex.Geometry.SolidUtils
{
    /// <summary>
    /// A solid and the transform that places it in the model (identity where it is already there).
    /// </summary>
    public class SolidAndTransform
    {
        public Solid Solid;
        public Transform T;

        public SolidAndTransform(Solid solid, Transform t)
        {
            Solid = solid;
            T = t;
        }
    }
}
