namespace GarveDex.Common.Filtering.Interfaces
{
    /// <summary>
    /// A filter or sorting of TElement by a TParameter value, kept in configurations by its Guid.
    /// </summary>
    public interface IFilterBy<TElement, TParameter, TValue>
    {
        string Guid { get; }
    }
}
