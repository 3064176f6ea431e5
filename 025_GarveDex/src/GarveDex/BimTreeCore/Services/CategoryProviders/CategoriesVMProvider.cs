/*
 * Turns another provider's categories into list items sorted by name, each keyed by the text of
 * its id value. Each call asks the inner provider again and builds new items, so selection flags
 * from an earlier list are not carried over.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Common.Model;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;

namespace GarveDex.BimTreeCore.Services.CategoryProviders
{
    /// <summary>
    /// The categories of the provider as items of a list, by name.
    /// </summary>
    public class CategoriesVMProvider : IProvider<List<DisplayModel<Category>>>
    {
        private readonly IProvider<IEnumerable<Category>> _categoriesProvider;

        public CategoriesVMProvider(DocumentContainer docH, IProvider<IEnumerable<Category>> categoriesProvider)
        {
            _categoriesProvider = categoriesProvider;
        }

        /// <summary>
        /// A category whose id value is 42 gets the key "42".
        /// </summary>
        public List<DisplayModel<Category>> Provide() =>
            _categoriesProvider.Provide().OrderBy(c => c.Name)
                .Select(c => new DisplayModel<Category>(c.Id.Value.ToString(), c.Name, c)).ToList();
    }
}
