using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ParameterUtilsAc
    {
        /// <summary>
        /// Sets the element's parameter of this name to the value, taken as the parameter stores it; false where the
        /// element has no such parameter or it is read-only.
        /// </summary>
        public static bool SetParameterValue(this Element element, string name, object value)
        {
            return SetStoredValue(element?.LookupParameter(name), value);
        }
    }
}
