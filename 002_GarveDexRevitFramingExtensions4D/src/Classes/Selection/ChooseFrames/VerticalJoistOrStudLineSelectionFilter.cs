/*
 * Selection filter that passes a family instance of the filter's own document that has a line
 * location and that its frame lists as a vertical stud segment. Reference picks are always
 * rejected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.ChooseFrames
{
    /// <summary>
    /// Allows a stud (or joist) of a frame that stands on a line: one of the frame's vertical segments.
    /// </summary>
    public class VerticalJoistOrStudLineSelectionFilter : ISelectionFilter
    {
        private readonly Document _doc;

        public VerticalJoistOrStudLineSelectionFilter(Document doc)
        {
            _doc = doc;
        }

        public bool AllowElement(Element elem)
        {
            // The quick checks run first, so an element of another document, a non-instance or one
            // without a line location fails before any frame lookup.
            if (elem is not FamilyInstance || elem.Document != _doc || elem.GetLocationCurveLine() == null)
                return false;
            // This starts as INVALID, so when no frame is found the null-conditional call is
            // skipped and the final test fails.
            var studType = StudType.INVALID;
            ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem)?.FindAnySegmentByBeamUid(elem.UniqueId, out studType);
            return studType == StudType.VerticalStud;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
