/*
 * Collects elements from several documents. The filter provider turns the category list into one
 * Revit ElementFilter, and each non-null document is collected with it in turn. Every element
 * found is wrapped as a BimElement.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.BimCore.Services.ElementProviders
{
    /// <summary>
    /// The elements of the categories in the documents, as the element filter of the categories lets them through.
    /// </summary>
    public class ElementsProviderByCategories : IValueProvider<List<BuiltInCategory>, IEnumerable<IBimElement>>
    {
        private readonly IEnumerable<Document> _documents;
        private readonly IValueProvider<List<BuiltInCategory>, ElementFilter> _filterProvider;

        public ElementsProviderByCategories(IEnumerable<Document> documents, IValueProvider<List<BuiltInCategory>, ElementFilter> filterProvider)
        {
            _documents = documents;
            _filterProvider = filterProvider;
        }

        public IEnumerable<IBimElement> Provide(List<BuiltInCategory> categories)
        {
            // The filter is built once, before any collector runs, so every document is searched
            // with the same filter.
            var filter = _filterProvider.Provide(categories);
            // Null documents are skipped. Each element is wrapped with the default linked flag of
            // false, and ToList runs the collection now rather than on enumeration.
            return _documents.Where(d => d != null)
                .SelectMany(d => new FilteredElementCollector(d).WherePasses(filter).ToElements())
                .Select(e => (IBimElement)new BimElement(e)).ToList();
        }
    }
}
