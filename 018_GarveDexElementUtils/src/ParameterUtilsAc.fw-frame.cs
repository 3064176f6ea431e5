using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ParameterUtilsAc
    {
        /// <summary>
        /// The element's mark.
        /// </summary>
        public static string GetMark(this Element element)
        {
            return element.GetParameterValueString(BuiltInParameter.ALL_MODEL_MARK);
        }
    }
}
