using System.Collections.Generic;
using System.Linq;

namespace GarveDex.CollectionExtensions
{
    public static partial class EnumerableExtensions
    {
        public static IEnumerable<T> WhereNotNullExt<T>(this IEnumerable<T> items) where T : class
        {
            return items.Where(x => x != null);
        }
    }
}
