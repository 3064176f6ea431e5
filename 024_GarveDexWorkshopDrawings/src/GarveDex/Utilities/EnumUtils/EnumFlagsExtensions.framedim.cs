using System;

namespace GarveDex.Utilities.EnumUtils
{
    public static partial class EnumFlagsExtensions
    {
        /// <summary>True when the value is the flag itself, no more and no less.</summary>
        public static bool Is<T>(this T value, T flag) where T : Enum => Convert.ToInt64(value) == Convert.ToInt64(flag);

        /// <summary>True when the two values hold a bit in common.</summary>
        public static bool HasCommonFlags<T>(this T value, T other) where T : Enum => (Convert.ToInt64(value) & Convert.ToInt64(other)) != 0;

        /// <summary>True when the value holds the flag and more bits besides.</summary>
        public static bool HasMoreThanOne<T>(this T value, T flag) where T : Enum =>
            value.Has(flag) && (Convert.ToInt64(value) & ~Convert.ToInt64(flag)) != 0;
    }
}
