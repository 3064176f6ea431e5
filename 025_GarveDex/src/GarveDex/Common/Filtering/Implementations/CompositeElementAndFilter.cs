using System.Collections.Generic;
using System.Linq;
using GarveDex.Common.Filtering.Interfaces;

namespace GarveDex.Common.Filtering.Implementations
{
    /// <summary>
    /// Lets an item through when every one of its filters does.
    /// </summary>
    public class CompositeElementAndFilter<T> : ICompositionFilter<T>
    {
        public List<IFilter<T>> Filters { get; } = new List<IFilter<T>>();

        public bool Belongs(T item) => Filters.All(x => x.Belongs(item));

        public void Reset() => Filters.ForEach(x => x.Reset());
    }
}
