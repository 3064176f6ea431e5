/*
 * Repository of element-parameter filters fetched per category. It also exposes a cache dictionary
 * of filter lists keyed by a long category value.
 */
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Repository.Repositories.Interfaces;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingDimensioning.DataAccess.Repositories
{
    public interface ISmartDimensionsAvailableParameterFilters :
        IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>>
    {
        Dictionary<long, List<IFilterBy<Element, Parameter, object>>> CachedParametersByCategory { get; }
    }
}
