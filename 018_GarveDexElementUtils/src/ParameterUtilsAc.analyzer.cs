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
            return SetStoredValue(element?.get_Parameter(parameter), value);
        }

        private static bool SetStoredValue(Parameter p, object value)
        {
            if (p == null || p.IsReadOnly)
            {
                return false;
            }

            switch (p.StorageType)
            {
                case StorageType.Integer:
                    return p.Set(value is bool flag ? (flag ? 1 : 0) : Convert.ToInt32(value));
                case StorageType.Double:
                    return p.Set(Convert.ToDouble(value));
                case StorageType.String:
                    return p.Set(value?.ToString());
                case StorageType.ElementId:
                    return p.Set(value as ElementId);
                default:
                    return false;
            }
        }
    }
}
