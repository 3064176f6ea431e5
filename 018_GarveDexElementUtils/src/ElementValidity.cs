using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ElementValidity
    {
        /// <summary>
        /// True for an element that still stands in its document (not deleted, not merged away).
        /// </summary>
        public static bool IsValidElement(this Element element)
        {
            return element?.Document?.GetElement(element.Id) == element;
        }
    }
}
