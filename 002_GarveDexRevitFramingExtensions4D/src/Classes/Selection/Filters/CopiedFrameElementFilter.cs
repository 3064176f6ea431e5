using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Allows a copy of a frame element: one whose stored beam uid names the element it was copied from, or one
    /// already put into its frame as a copied element.
    /// </summary>
    public class CopiedFrameElementFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            var studUid = StudInfo.GetStudInfoFromElement(elem)?.StudUid;
            if (!string.IsNullOrEmpty(studUid) && studUid != elem.UniqueId)
                return true;
            return ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem)?.ExternalAdditionalFrameElements?
                .CopiedFrameElements?.Contains(elem) == true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
