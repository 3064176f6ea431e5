using System.Collections.Generic;

namespace GarveDex.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// The filter rules a configuration keeps: an element passes when it passes every rule.
    /// </summary>
    public class FilteringRules
    {
        public List<PersistedFilterWithBooleanOperation> Filters { get; set; } = new List<PersistedFilterWithBooleanOperation>();
    }

    /// <summary>
    /// One kept rule: the filter (a parameter, by its Guid) and the value the element must have there.
    /// </summary>
    public class PersistedFilterWithBooleanOperation
    {
        public string FilterByGuid { get; set; }

        public string Criteria { get; set; }
    }
}
