using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ParameterUtilsAc
    {
        /// <summary>
        /// The text of the named parameter (its value as text where it holds no string); null when the element does not have it.
        /// </summary>
        public static string GetParameterValueString(this Element element, string name)
        {
            var parameter = element?.LookupParameter(name);
            if (parameter == null)
                return null;
            return parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
        }

        /// <summary>
        /// The double value of the named parameter; <paramref name="defaultValue"/> when the element does not have it.
        /// </summary>
        public static double GetParameterValueAsDouble(this Element element, string name, double defaultValue)
        {
            return element?.LookupParameter(name)?.AsDouble() ?? defaultValue;
        }

        /// <summary>
        /// Sets the double value of the parameter; false where it is read-only or holds no double.
        /// </summary>
        public static bool SetParameterValue(Parameter parameter, double value)
        {
            return parameter != null && !parameter.IsReadOnly && parameter.Set(value);
        }

        /// <summary>
        /// Gives the element's named parameter the double value of the source's built-in parameter, where both have them.
        /// </summary>
        public static bool CopyParameter(Element element, string name, Element source, BuiltInParameter sourceParameter)
        {
            var value = source?.get_Parameter(sourceParameter);
            return value != null && SetParameterValue(element?.LookupParameter(name), value.AsDouble());
        }

        /// <summary>
        /// Whether the yes/no parameter of the instance, else of its type, is set; false when neither has it.
        /// </summary>
        public static bool GetParameterValueAsBooleanNotNullableInstanceOrType(this Element element, string name)
        {
            var parameter = element?.LookupParameter(name) ?? element?.Document?.GetElement(element.GetTypeId())?.LookupParameter(name);
            return parameter?.AsInteger() == 1;
        }
    }
}
