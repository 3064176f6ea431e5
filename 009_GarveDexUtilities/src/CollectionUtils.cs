using System.Collections.Generic;

namespace GarveDex.Utilities
{
    public static partial class CollectionUtils
    {
        public static bool IsNullOrEmptyIList<T>(this IList<T> list)
        {
            return list == null || list.Count == 0;
        }

        public static bool IsNullOrEmpty<T>(ICollection<T> collection)
        {
            return collection == null || collection.Count == 0;
        }
    }
}
