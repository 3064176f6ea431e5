using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.BimCore.Filtering;
using GarveDex.BimCore.Filtering.ElementFilters;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.BimCore.Services.Parameters;
using GarveDex.Common.Filtering.Implementations;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMark.Controllers
{
    /// <summary>
    /// The filter of the elements that a sort and mark configuration numbers.
    /// </summary>
    public static class FilterSortMarkElements
    {
        /// <summary>
        /// Elements that pass the rules (read on each element's own parameters), and, where asked, are no instances
        /// whose voids cut other elements.
        /// </summary>
        public static ICompositionFilter<Element> ConstructCompositionFilter(FilteringRules elementsFilter, bool excludeVoidElements)
        {
            var filter = new CompositeElementAndFilter<Element>();
            filter.Filters.Add(new ElementPredicateFilter(e => FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(elementsFilter,
                new List<IFilterBy<Element, Parameter, object>>(new AvailableFiltersByParamInfoProvider(null)
                    .Provide(new ParamInfosByElementsProvider(null).Provide(new[] { new BimElement(e) })))).Belongs(e)));
            if (excludeVoidElements)
            {
                filter.Filters.Add(new ElementPredicateFilter(e => !InstanceVoidCutUtils.IsVoidInstanceCuttingElement(e)));
            }
            return filter;
        }

        /// <summary>
        /// The elements given that the configuration numbers.
        /// </summary>
        public static ICompositionFilter<Element> ConstructCompositionFilter(List<Element> elements, SMConfig config)
        {
            var ids = new HashSet<ElementId>(elements.ConvertAll(e => e.Id));
            var filter = ConstructCompositionFilter(config.ElementsFilter, config.ExcludeVoidElements);
            filter.Filters.Insert(0, new ElementPredicateFilter(e => ids.Contains(e.Id)));
            return filter;
        }
    }
}
