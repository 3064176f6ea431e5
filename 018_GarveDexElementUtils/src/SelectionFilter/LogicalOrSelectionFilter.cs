/*
 * Passes an element or reference when any filter passes it, asking the filters in order and
 * stopping at the first that accepts.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Allows what any one of its filters allows.
    /// </summary>
    public class LogicalOrSelectionFilter : ISelectionFilter
    {
        private readonly List<ISelectionFilter> _filters;

        public LogicalOrSelectionFilter(params ISelectionFilter[] filters)
        {
            // The filters are copied, so later changes to the array aren't seen; with no filters
            // Any is false, so nothing passes.
            _filters = filters.ToList();
        }

        public bool AllowElement(Element elem)
        {
            return _filters.Any(f => f.AllowElement(elem));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _filters.Any(f => f.AllowReference(reference, position));
        }
    }
}
