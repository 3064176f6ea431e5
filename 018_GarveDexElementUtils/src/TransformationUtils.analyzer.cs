using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class TransformationUtils
    {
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
    }
}
