using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ParameterUtilsAc
    {
        /// <summary>
        /// The double value of the parameter; null when the element does not have it.
        /// </summary>
        public static double? GetParameterValueAsDoubleNullable(this Element element, BuiltInParameter parameter)
        {
            return element.get_Parameter(parameter)?.AsDouble();
        }
    }
}
