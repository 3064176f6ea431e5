using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Allows a frame element that was copied into its frame from another frame.
    /// </summary>
    public class CopiedFrameElementFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem)?.ExternalAdditionalFrameElements?
                .CopiedFrameElements?.Contains(elem) == true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
