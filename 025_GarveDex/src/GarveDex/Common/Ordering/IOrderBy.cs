namespace GarveDex.Common.Ordering
{
    /// <summary>
    /// An ordering of items of type T that can be chosen in a list and is kept by its Guid.
    /// </summary>
    public interface IOrderBy<T>
    {
        string Guid { get; }
    }
}
