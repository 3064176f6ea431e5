using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_SETTINGS
    {
        /// <summary>
        /// The document that the running command works on holds a framing (beam) type.
        /// </summary>
        public static bool IsAnyBeamPresent()
        {
            return DocumentStatic != null && new FilteredElementCollector(DocumentStatic)
                .OfCategory(BuiltInCategory.OST_StructuralFraming).WhereElementIsElementType().Any();
        }
    }
}
