using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.Search;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Allows a structural framing beam that lies along a line and is no frame element: no frame holds it (the frame
    /// that its stored information names, if any, has no part of it).
    /// </summary>
    public class NonFrameLineBasedBeamSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is FamilyInstance &&
                   elem.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming &&
                   (elem.Location as LocationCurve)?.Curve is Line &&
                   !ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem).IsFrameContainingElement(elem);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
