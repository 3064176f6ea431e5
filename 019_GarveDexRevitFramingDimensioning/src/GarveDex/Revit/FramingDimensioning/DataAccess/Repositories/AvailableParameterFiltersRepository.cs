/*
 * Caches the parameter filters of a wrapped provider per category id. The first GetForCatagory for
 * a category asks the wrapped provider and stores its list, and later calls for the same id return
 * that same list object.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Common.Filtering.Interfaces;

namespace GarveDex.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The parameters a category's elements offer to text notes, asked once a category of the document and kept.
    /// </summary>
    public class AvailableParameterFiltersRepository : ISmartDimensionsAvailableParameterFilters
    {
        private readonly ISmartDimensionsAvailableParameterFilters _parameters;

        public AvailableParameterFiltersRepository(ISmartDimensionsAvailableParameterFilters parameters, Document doc)
        {
            _parameters = parameters;
        }

        /// <summary>
        /// Public and mutable: a caller that changes a returned list or this dictionary changes
        /// what later calls return.
        /// </summary>
        public Dictionary<long, List<IFilterBy<Element, Parameter, object>>> CachedParametersByCategory { get; } =
            new Dictionary<long, List<IFilterBy<Element, Parameter, object>>>();

        public List<IFilterBy<Element, Parameter, object>> GetForCatagory(long categoryId)
        {
            // A null list from the wrapped provider is cached too, so the provider is not asked
            // again for that category.
            if (!CachedParametersByCategory.TryGetValue(categoryId, out var filters))
            {
                filters = _parameters.GetForCatagory(categoryId);
                CachedParametersByCategory[categoryId] = filters;
            }
            return filters;
        }
    }
}
