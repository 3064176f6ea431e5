using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ParameterUtilsAc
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
    }
}
