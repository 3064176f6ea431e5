/*
 * Allows frame elements whose stored host is still in the document and whose uid an opening of
 * their frame holds; every reference passes.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Allows a frame element that the framing of one of its frame's openings holds.
    /// </summary>
    public class StudInOpeningSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Built with host validation on, so an element whose stored host is gone is rejected
        /// before openings are searched.
        /// </summary>
        private readonly ISelectionFilter _studFilter = new StudSelectionFilter(true);

        public bool AllowElement(Element elem)
        {
            return _studFilter.AllowElement(elem) &&
                   FrameOpeningUtils.FindOpeningByBeamUid(ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem), elem.UniqueId) != null;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
