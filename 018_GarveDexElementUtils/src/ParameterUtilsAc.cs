using Autodesk.Revit.DB;
using System;

namespace GarveDex.ElementUtils
{
    public static class ParameterUtilsAc
    {
        /// <summary>
        /// The double value of the first of the named parameters the element has; 0 when it has none of them.
        /// </summary>
        public static double GetParameterValueAsDoubleNotNullable(this Element element, params string[] names)
        {
            foreach (var name in names)
            {
                var parameter = element.LookupParameter(name);
                if (parameter != null)
                    return parameter.AsDouble();
            }
            return 0;
        }

        public static double GetParameterValueAsDoubleNotNullable(this Element element, BuiltInParameter parameter)
        {
            return element.get_Parameter(parameter)?.AsDouble() ?? 0;
        }

        /// <summary>
        /// The double value of the instance's parameter, else of its type's; 0 when neither has it.
        /// </summary>
        public static double GetParameterValueInstaceOrTypeDoubleNotNulable(this Element element, string name)
        {
            var parameter = element.LookupParameter(name) ?? element.Document.GetElement(element.GetTypeId())?.LookupParameter(name);
            return parameter?.AsDouble() ?? 0;
        }

        /// <summary>
        /// Whether the yes/no parameter is set; false when the element does not have it.
        /// </summary>
        public static bool GetParameterValueAsBooleanNotNullable(this Element element, string name)
        {
            return element.LookupParameter(name)?.AsInteger() == 1;
        }

        /// <summary>
        /// The integer value of the parameter; <paramref name="defaultValue"/> when the element does not have it.
        /// </summary>
        public static int GetParameterValueAsInteger(this Element element, BuiltInParameter parameter, int defaultValue)
        {
            return element.get_Parameter(parameter)?.AsInteger() ?? defaultValue;
        }

        /// <summary>
        /// All the element's parameters.
        /// </summary>
        public static ParameterSet ParametersSet(this Element element)
        {
            return element.Parameters;
        }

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

        /// <summary>
        /// The double value of the parameter; null when the element does not have it.
        /// </summary>
        public static double? GetParameterValueAsDoubleNullable(this Element element, BuiltInParameter parameter)
        {
            return element.get_Parameter(parameter)?.AsDouble();
        }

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

        /// <summary>
        /// Sets the element's parameter of this name to the value, taken as the parameter stores it; false where the
        /// element has no such parameter or it is read-only.
        /// </summary>
        public static bool SetParameterValue(this Element element, string name, object value)
        {
            return SetStoredValue(element?.LookupParameter(name), value);
        }

        /// <summary>
        /// The element's mark.
        /// </summary>
        public static string GetMark(this Element element)
        {
            return element.GetParameterValueString(BuiltInParameter.ALL_MODEL_MARK);
        }

        /// <summary>
        /// The instance or its type has a parameter of this name.
        /// </summary>
        public static bool HasParameterInstanceOrType(this Element element, string name)
        {
            return (element?.LookupParameter(name) ?? element?.Document?.GetElement(element.GetTypeId())?.LookupParameter(name)) != null;
        }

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

        public static Parameter GetParameter(this Element element, BuiltInParameter parameter)
        {
            return element.get_Parameter(parameter);
        }

        public static Parameter GetParameter(this Element element, string name)
        {
            return element.LookupParameter(name);
        }

        /// <summary>
        /// Value of the first of the named parameters that the element has; null if it has none of them.
        /// </summary>
        public static object GetValue(this Element element, params string[] names)
        {
            foreach (var name in names)
            {
                var parameter = element.LookupParameter(name);
                if (parameter == null)
                    continue;
                switch (parameter.StorageType)
                {
                    case StorageType.Double: return parameter.AsDouble();
                    case StorageType.Integer: return parameter.AsInteger();
                    case StorageType.String: return parameter.AsString();
                    case StorageType.ElementId: return parameter.AsElementId();
                }
            }
            return null;
        }
    }
}
