using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Allows a free element (beam, column) that was added to a frame from outside it.
    /// </summary>
    public class AddedExternalFreeFrameelementSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// The frame the element was added to (the one its stored frame information names).
        /// </summary>
        public TotalFrame GetFrame(Element elem)
        {
            return ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
        }

        public bool AllowElement(Element elem)
        {
            return GetFrame(elem)?.ExternalAdditionalFrameElements?.AddedExternalFrameElements?.Contains(elem) == true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
