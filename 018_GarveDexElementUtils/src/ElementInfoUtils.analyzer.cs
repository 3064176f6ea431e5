using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ElementInfoUtils
    {
        /// <summary>
        /// Gives the element the type; the element is then read again from its document.
        /// </summary>
        public static void ChangeTypeId(ref Element element, ElementId typeId)
        {
            var id = element.ChangeTypeId(typeId);
            element = element.Document.GetElement(element.Id) ?? element.Document.GetElement(id) ?? element;
        }
    }
}
