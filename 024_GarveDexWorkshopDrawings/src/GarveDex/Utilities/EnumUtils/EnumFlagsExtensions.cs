using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Utilities.EnumUtils
{
    public static class EnumFlagsExtensions
    {
        /// <summary>
        /// True when the value holds every bit of the flag.
        /// </summary>
        public static bool Has<T>(this T value, T flag) where T : Enum
        {
            var bits = Convert.ToInt64(flag);
            return (Convert.ToInt64(value) & bits) == bits;
        }

        /// <summary>
        /// The single-bit values of the enum that the value holds.
        /// </summary>
        public static IEnumerable<T> GetIndividualFlags<T>(this T value) where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Where(f => IsSingleBit(Convert.ToInt64(f)) && value.Has(f));
        }

        private static bool IsSingleBit(long bits) => bits != 0 && (bits & (bits - 1)) == 0;

        /// <summary>True when the value is the flag itself, no more and no less.</summary>
        public static bool Is<T>(this T value, T flag) where T : Enum => Convert.ToInt64(value) == Convert.ToInt64(flag);

        /// <summary>True when the two values hold a bit in common.</summary>
        public static bool HasCommonFlags<T>(this T value, T other) where T : Enum => (Convert.ToInt64(value) & Convert.ToInt64(other)) != 0;

        /// <summary>True when the value holds the flag and more bits besides.</summary>
        public static bool HasMoreThanOne<T>(this T value, T flag) where T : Enum =>
            value.Has(flag) && (Convert.ToInt64(value) & ~Convert.ToInt64(flag)) != 0;
    }
}
