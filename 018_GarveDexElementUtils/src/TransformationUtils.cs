using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class TransformationUtils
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
    }
}
