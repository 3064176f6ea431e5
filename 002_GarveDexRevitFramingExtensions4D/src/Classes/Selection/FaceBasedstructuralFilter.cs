using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Allows a face-based structural framing instance (a detail on a frame element's face).
    /// </summary>
    public class FaceBasedstructuralFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is FamilyInstance instance
                && instance.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming
                && instance.Symbol.GetFamilyHostingBehavior() == FamilyHostingBehavior.Face;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
