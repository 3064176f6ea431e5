using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Allows a structural framing beam that lies along a line and is no frame element (stores no framed host).
    /// </summary>
    public class NonFrameLineBasedBeamSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is FamilyInstance &&
                   elem.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming &&
                   (elem.Location as LocationCurve)?.Curve is Line &&
                   string.IsNullOrEmpty(StudInfo.GetStudInfoFromElement(elem)?.HostUid);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
