using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ParameterUtilsAc
    {
        /// <summary>
        /// The instance or its type has a parameter of this name.
        /// </summary>
        public static bool HasParameterInstanceOrType(this Element element, string name)
        {
            return (element?.LookupParameter(name) ?? element?.Document?.GetElement(element.GetTypeId())?.LookupParameter(name)) != null;
        }
    }
}
