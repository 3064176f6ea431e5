using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class TransformationUtils
    {
        /// <summary>
        /// Rotates the element about the axis by the angle (radians).
        /// </summary>
        public static void RotateElement(this Element element, Line axis, double angle)
        {
            ElementTransformUtils.RotateElement(element.Document, element.Id, axis, angle);
        }
    }
}
