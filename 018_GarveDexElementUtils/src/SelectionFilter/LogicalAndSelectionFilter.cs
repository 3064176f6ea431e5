/*
 * Passes an element or reference only when every filter passes it; filters are asked in order, and
 * asking stops at the first refusal.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Allows what every one of its filters allows.
    /// </summary>
    public class LogicalAndSelectionFilter : ISelectionFilter
    {
        private readonly List<ISelectionFilter> _filters;

        public LogicalAndSelectionFilter(params ISelectionFilter[] filters) : this((IEnumerable<ISelectionFilter>)filters)
        {
        }

        public LogicalAndSelectionFilter(IEnumerable<ISelectionFilter> filters)
        {
            // The filters are copied here, so later changes to the caller's sequence aren't seen;
            // with no filters All gives true, so everything passes.
            _filters = filters.ToList();
        }

        public bool AllowElement(Element elem)
        {
            return _filters.All(f => f.AllowElement(elem));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _filters.All(f => f.AllowReference(reference, position));
        }
    }
}
