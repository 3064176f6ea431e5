using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Allows the elements that its filter refuses; references pass as its filter lets them.
    /// </summary>
    public class InverseSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _filter;

        public InverseSelectionFilter(ISelectionFilter filter)
        {
            _filter = filter;
        }

        public bool AllowElement(Element elem)
        {
            return !_filter.AllowElement(elem);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _filter.AllowReference(reference, position);
        }
    }
}
