using System.Collections.Generic;

namespace GarveDex.Common.Filtering.Interfaces
{
    /// <summary>
    /// Tells whether an item belongs to a set; Reset forgets what the filter has seen so far.
    /// </summary>
    public interface IFilter<T>
    {
        bool Belongs(T item);

        void Reset();
    }

    /// <summary>
    /// A filter made of other filters.
    /// </summary>
    public interface ICompositionFilter<T> : IFilter<T>
    {
        List<IFilter<T>> Filters { get; }
    }
}
