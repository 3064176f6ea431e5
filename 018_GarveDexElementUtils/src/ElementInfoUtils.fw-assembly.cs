using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ElementInfoUtils
    {
        /// <summary>
        /// "Family: Type" of an element type, its family name read from the type's family name parameter.
        /// </summary>
        public static string GetFamilyAndTypeNameFromParameter(this ElementType type)
        {
            var familyName = type.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM)?.AsString() ?? type.FamilyName;
            return familyName + ": " + type.Name;
        }
    }
}
