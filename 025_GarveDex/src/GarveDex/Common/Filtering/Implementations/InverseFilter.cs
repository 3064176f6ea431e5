using GarveDex.Common.Filtering.Interfaces;

namespace GarveDex.Common.Filtering.Implementations
{
    /// <summary>
    /// Lets through what the inner filter keeps out.
    /// </summary>
    public class InverseFilter<T> : IFilter<T>
    {
        private readonly IFilter<T> _filter;

        public InverseFilter(IFilter<T> filter)
        {
            _filter = filter;
        }

        public bool Belongs(T item) => !_filter.Belongs(item);

        public void Reset() => _filter.Reset();
    }
}
