namespace GarveDex.Common.Filtering.Interfaces
{
    /// <summary>
    /// A criterion that compares the TValue that a TParameter of a TElement holds.
    /// </summary>
    public interface ICriteriaComparer<TElement, TParameter, TValue>
    {
    }
}
