using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.BimCore.Services.ElementFilterProviders
{
    /// <summary>
    /// The filter of the elements of the categories (of the other categories when inverted) that are no types,
    /// and that pass the additional filter when there is one.
    /// </summary>
    public class CategoryNotTypeElementsFilterProvider : IValueProvider<List<BuiltInCategory>, ElementFilter>
    {
        private readonly bool _inverted;
        private readonly ElementFilter _additionalFilter;

        public CategoryNotTypeElementsFilterProvider(bool inverted = false, ElementFilter additionalFilter = null)
        {
            _inverted = inverted;
            _additionalFilter = additionalFilter;
        }

        public ElementFilter Provide(List<BuiltInCategory> categories)
        {
            ElementFilter filter = new LogicalAndFilter(new ElementMulticategoryFilter(categories, _inverted),
                new ElementIsElementTypeFilter(true));
            return _additionalFilter == null ? filter : new LogicalAndFilter(filter, _additionalFilter);
        }
    }
}
