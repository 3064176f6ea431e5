using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Allows what the stud filter allows where it belongs to the given frame (the same host and layer).
    /// </summary>
    public class StudInNeededFrameSelectionFilter : ISelectionFilter
    {
        private readonly TotalFrame _frame;
        private readonly ISelectionFilter _studFilter;

        public StudInNeededFrameSelectionFilter(TotalFrame frame, ISelectionFilter studFilter)
        {
            _frame = frame;
            _studFilter = studFilter;
        }

        public bool AllowElement(Element elem)
        {
            return _studFilter.AllowElement(elem) && _frame.IsFrameOf(elem);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _studFilter.AllowReference(reference, position);
        }
    }
}
