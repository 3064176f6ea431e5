using GarveDex.Common.Filtering.Interfaces;

namespace GarveDex.Common.Filtering.Implementations.CriteriaComparers
{
    /// <summary>
    /// No criterion: the comparison a parameter has when none is chosen.
    /// </summary>
    public class EmptyCriteriaComparer<TElement, TParameter> : ICriteriaComparer<TElement, TParameter, object>
    {
    }
}
