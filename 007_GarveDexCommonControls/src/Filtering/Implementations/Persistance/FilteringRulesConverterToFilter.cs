using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.Common.Filtering.Implementations;
using GarveDex.Common.Filtering.Interfaces;

namespace GarveDex.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// Turns kept rules into a filter of elements.
    /// </summary>
    public static class FilteringRulesConverterToFilter<TElement, TParameter>
    {
        /// <summary>
        /// An element passes a rule when the value of the rule's parameter on it (on its type where the element
        /// lacks it), as text, is the rule's criteria. A rule whose parameter is not among the available filters
        /// is left out.
        /// </summary>
        public static IFilter<TElement> ConstructFilter(FilteringRules rules, List<IFilterBy<TElement, TParameter, object>> availableFilters)
        {
            var filter = new CompositeElementAndFilter<TElement>();
            foreach (var rule in rules?.Filters ?? Enumerable.Empty<PersistedFilterWithBooleanOperation>())
            {
                if (availableFilters?.Find(x => x.Guid == rule?.FilterByGuid) is IParamInfo info)
                {
                    filter.Filters.Add(new RuleFilter(info, rule.Criteria ?? ""));
                }
            }
            return filter;
        }

        private class RuleFilter : IFilter<TElement>
        {
            private readonly IParamInfo _info;
            private readonly string _criteria;

            public RuleFilter(IParamInfo info, string criteria)
            {
                _info = info;
                _criteria = criteria;
            }

            public bool Belongs(TElement item) => item is Element element && (_info[element, true, false, true]?.ToString() ?? "") == _criteria;

            public void Reset()
            {
            }
        }
    }
}
