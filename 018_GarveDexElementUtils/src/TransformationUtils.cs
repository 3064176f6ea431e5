using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static class TransformationUtils
    {
        /// <summary>
        /// A copy of the element moved by the vector; null where nothing was copied.
        /// </summary>
        public static Element CopyElement(Element element, XYZ vector)
        {
            var ids = ElementTransformUtils.CopyElements(element.Document, new[] { element.Id }, vector);
            return element.Document.GetElement(ids.FirstOrDefault());
        }

        /// <summary>
        /// Moves the element up and back, so that Revit redraws it.
        /// </summary>
        public static void MoveElementToRefresh(Element element)
        {
            ElementTransformUtils.MoveElement(element.Document, element.Id, XYZ.BasisZ);
            ElementTransformUtils.MoveElement(element.Document, element.Id, XYZ.BasisZ.Negate());
        }

        /// <summary>
        /// Moves the element by the vector, regenerating the document afterwards when asked.
        /// </summary>
        public static void MoveElement(this Element element, XYZ translation, bool regenerate)
        {
            ElementTransformUtils.MoveElement(element.Document, element.Id, translation);
            if (regenerate)
            {
                element.Document.Regenerate();
            }
        }

        /// <summary>
        /// Rotates the element about the axis by the angle (radians).
        /// </summary>
        public static void RotateElement(this Element element, Line axis, double angle)
        {
            ElementTransformUtils.RotateElement(element.Document, element.Id, axis, angle);
        }
    }
}
