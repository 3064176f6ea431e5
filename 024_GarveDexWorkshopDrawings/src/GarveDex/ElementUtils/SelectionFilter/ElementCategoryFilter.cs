using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Lets the user pick elements of the categories (of all others when inverted) that meet the extra condition
    /// if one is given.
    /// </summary>
    public class ElementCategoryFilter : ISelectionFilter
    {
        private readonly BuiltInCategory[] _categories;
        private readonly bool _inverted;
        private readonly Func<Element, bool> _condition;

        public ElementCategoryFilter(BuiltInCategory[] categories, bool inverted, Func<Element, bool> condition)
        {
            _categories = categories;
            _inverted = inverted;
            _condition = condition;
        }

        public bool AllowElement(Element elem)
        {
            var ofCategory = elem?.Category != null && _categories.Contains(elem.Category.BuiltInCategory);
            return ofCategory != _inverted && (_condition == null || _condition(elem));
        }

        public bool AllowReference(Reference reference, XYZ position) => false;
    }
}
