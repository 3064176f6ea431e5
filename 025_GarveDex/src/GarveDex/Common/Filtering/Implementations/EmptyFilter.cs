using GarveDex.Common.Filtering.Interfaces;

namespace GarveDex.Common.Filtering.Implementations
{
    /// <summary>
    /// Lets every item through.
    /// </summary>
    public class EmptyFilter<T> : IFilter<T>
    {
        public bool Belongs(T item) => true;

        public void Reset()
        {
        }
    }
}
