using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Allows what the stud filter allows where it stands in a join of its frame: in one of the frame's end segments or
    /// T-joins.
    /// </summary>
    public class StudInJoinSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _studFilter;

        public StudInJoinSelectionFilter(ISelectionFilter studFilter)
        {
            _studFilter = studFilter;
        }

        public bool AllowElement(Element elem)
        {
            if (!_studFilter.AllowElement(elem))
                return false;
            var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
            return frame?.FindEndSegmentByStud(elem.UniqueId, out _) != null || frame?.FindTJoinByStud(elem.UniqueId) != null;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _studFilter.AllowReference(reference, position);
        }
    }
}
