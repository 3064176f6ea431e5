/*
 * Pairs a missing type with its replacement: old and new UIDs, the names of both types and their
 * families, and an Update call that takes the document.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingMissingTypes.FixTypes
{
    public interface ITypeUIDAndUpdate
    {
        string TypeUID { get; set; }

        string NewTypeUID { get; set; }

        void Update(Document doc);
        string MissingTypeName { get; }
        string MissingTypeFamilyName { get; }
        string TypeName { get; }
        string TypeFamilyName { get; }
    }
}
