using System.Linq;

namespace GarveDex.Common.Monads
{
    public static partial class MonadExtensions
    {
        /// <summary>True where the item is one of the items.</summary>
        public static bool In<T>(this T item, params T[] items) => items.Contains(item);
    }
}
