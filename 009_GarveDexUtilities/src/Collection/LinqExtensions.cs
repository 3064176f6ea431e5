namespace GarveDex.Collection.Extensions.Linq
{
    public static partial class LinqExtensions
    {
        /// <summary>
        /// True when the value lies between the bounds (either order), the bounds included.
        /// </summary>
        public static bool IsBetween(this double value, double bound1, double bound2)
        {
            return value >= System.Math.Min(bound1, bound2) && value <= System.Math.Max(bound1, bound2);
        }
    }
}
