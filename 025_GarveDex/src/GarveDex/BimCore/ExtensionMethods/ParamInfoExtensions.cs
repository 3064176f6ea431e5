using Autodesk.Revit.DB;
using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Models.Parameters;

namespace GarveDex.BimCore.ExtensionMethods
{
    public static class ParamInfoExtensions
    {
        /// <summary>
        /// A parameter of a type: from a type source, or found on an element type.
        /// </summary>
        public static bool IsType(this IParamInfo pi) =>
            pi.Source == ParameterSource.Type || pi.Source == ParameterSource.TypeSHARED || pi.P?.Element is ElementType;

        /// <summary>
        /// A parameter of an instance: an instance, shared or built-in one that was not found on a type.
        /// </summary>
        public static bool IsInstance(this IParamInfo pi) =>
            (pi.Source == ParameterSource.Instance || pi.Source == ParameterSource.SHARED ||
             pi.Source == ParameterSource.BuiltIn) && !pi.IsType();

        /// <summary>
        /// An instance parameter that the elements show, i.e. one found on them.
        /// </summary>
        public static bool IsVisibleInstance(this IParamInfo pi) => pi.IsInstance() && pi.P != null;
    }
}
