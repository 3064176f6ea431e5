using Autodesk.Revit.DB;

namespace GarveDex.Utilities.Extensions
{
    public static partial class ElementIdWrapper
    {
        /// <summary>
        /// The element id of the given value (an element's or a built-in category's or parameter's number).
        /// </summary>
        public static ElementId Create(long value)
        {
            return new ElementId(value);
        }
    }
}
