using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Common.Filtering.Interfaces;

namespace GarveDex.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// Offers no parameters for any category: for measuring where no text note shows a parameter.
    /// </summary>
    public class EmptyAvailableParametersProvider : ISmartDimensionsAvailableParameterFilters
    {
        public Dictionary<long, List<IFilterBy<Element, Parameter, object>>> CachedParametersByCategory { get; } =
            new Dictionary<long, List<IFilterBy<Element, Parameter, object>>>();

        public List<IFilterBy<Element, Parameter, object>> GetForCatagory(long categoryId) => new List<IFilterBy<Element, Parameter, object>>();
    }
}
