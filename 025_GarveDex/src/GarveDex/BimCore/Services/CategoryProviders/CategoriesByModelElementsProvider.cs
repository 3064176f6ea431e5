using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;

namespace GarveDex.BimCore.Services.CategoryProviders
{
    /// <summary>
    /// The categories of the model elements (no types) of the document, once each: those the predicate takes and
    /// that have an element the filter lets through.
    /// </summary>
    public class CategoriesByModelElementsProvider : IProvider<IEnumerable<Category>>
    {
        private readonly DocumentContainer _docH;
        private readonly Predicate<Category> _categoryPredicate;
        private readonly IFilter<Element> _elementsFilter;

        public CategoriesByModelElementsProvider(DocumentContainer docH, Predicate<Category> categoryPredicate = null, IFilter<Element> elementsFilter = null)
        {
            _docH = docH;
            _categoryPredicate = categoryPredicate;
            _elementsFilter = elementsFilter;
        }

        public IEnumerable<Category> Provide()
        {
            return new FilteredElementCollector(_docH.Doc).WhereElementIsNotElementType().ToElements()
                .Where(e => e.Category != null && (_categoryPredicate?.Invoke(e.Category) ?? true) && (_elementsFilter?.Belongs(e) ?? true))
                .Select(e => e.Category).GroupBy(c => c.Id.Value).Select(g => g.First()).ToList();
        }
    }
}
