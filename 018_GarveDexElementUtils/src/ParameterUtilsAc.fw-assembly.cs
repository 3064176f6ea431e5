using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ParameterUtilsAc
    {
        /// <summary>
        /// Sets the parameter by its storage type (a flag as 1 or 0); false where it is missing or read-only.
        /// </summary>
        public static bool SetParameterValue(this Parameter p, object value)
        {
            return SetStoredValue(p, value);
        }

        /// <summary>
        /// The built-in parameter's text (its value as shown, for a number); null where the element does not have it.
        /// </summary>
        public static string GetParameterValueString(this Element element, BuiltInParameter parameter)
        {
            var p = element?.get_Parameter(parameter);
            if (p == null)
                return null;
            return p.StorageType == StorageType.String ? p.AsString() : p.AsValueString();
        }

        /// <summary>
        /// The text of the instance's parameter, else of its type's; empty when neither has it.
        /// </summary>
        public static string GetParameterValueInstaceOrTypeAsStringNotNullable(this Element element, string name)
        {
            var p = element.LookupParameter(name) ?? element.Document.GetElement(element.GetTypeId())?.LookupParameter(name);
            if (p == null)
                return string.Empty;
            return (p.StorageType == StorageType.String ? p.AsString() : p.AsValueString()) ?? string.Empty;
        }

        public static int GetParameterValueAsInteger(this Element element, BuiltInParameter parameter)
        {
            return element.GetParameterValueAsInteger(parameter, 0);
        }

        public static double GetParameterValueAsDouble(this Element element, BuiltInParameter parameter)
        {
            return element?.get_Parameter(parameter)?.AsDouble() ?? 0;
        }
    }
}
