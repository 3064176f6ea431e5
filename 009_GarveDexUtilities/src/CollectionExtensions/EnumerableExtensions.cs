using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        public static bool IsNotEmpty<T>(this IEnumerable<T> items)
        {
            return !IsEmpty(items);
        }

        public static bool IsSingleItem<T>(this IEnumerable<T> items)
        {
            return items != null && items.Take(2).Count() == 1;
        }

        /// <summary>
        /// Runs the action on each item; a null sequence does nothing.
        /// </summary>
        public static void ForEachExt<T>(this IEnumerable<T> items, Action<T> action)
        {
            if (items == null)
            {
                return;
            }

            foreach (var item in items.ToList())
            {
                action(item);
            }
        }

        /// <summary>
        /// The first item of each key, in the order of the sequence.
        /// </summary>
        public static IEnumerable<T> DistinctByExt<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector)
        {
            return DistinctByExt(items, keySelector, EqualityComparer<TKey>.Default);
        }

        public static IEnumerable<T> DistinctByExt<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector, IEqualityComparer<TKey> comparer)
        {
            var seen = new HashSet<TKey>(comparer);
            return items.Where(item => seen.Add(keySelector(item)));
        }

        /// <summary>
        /// The items that match; null for a null sequence.
        /// </summary>
        public static List<T> FindAllExt<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            return items?.Where(predicate).ToList();
        }

        public static T FindFirstExt<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            return items == null ? default : items.FirstOrDefault(predicate);
        }

        /// <summary>
        /// Swaps the items at the two indexes.
        /// </summary>
        public static void SwapIndexes<T>(this IList<T> items, int first, int second)
        {
            (items[first], items[second]) = (items[second], items[first]);
        }

        public static IEnumerable<T> WhereNotNullExt<T>(this IEnumerable<T> items) where T : class
        {
            return items.Where(x => x != null);
        }
    }
}
