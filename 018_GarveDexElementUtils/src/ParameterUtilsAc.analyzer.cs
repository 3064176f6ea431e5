using System;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ParameterUtilsAc
    {
        /// <summary>
        /// Sets the parameter to the value, taken as the parameter stores it; false where the element has no such
        /// parameter or it is read-only.
        /// </summary>
        public static bool SetParameterValue(this Element element, BuiltInParameter parameter, object value)
        {
            return element?.get_Parameter(parameter).SetParameterValue(value) ?? false;
        }
    }
}
