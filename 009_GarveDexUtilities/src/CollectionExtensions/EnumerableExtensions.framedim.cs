using System.Collections.Generic;

namespace GarveDex.CollectionExtensions
{
    public static partial class EnumerableExtensions
    {
        /// <summary>
        /// Swaps the items at the two indexes.
        /// </summary>
        public static void SwapIndexes<T>(this IList<T> items, int first, int second)
        {
            (items[first], items[second]) = (items[second], items[first]);
        }
    }
}
