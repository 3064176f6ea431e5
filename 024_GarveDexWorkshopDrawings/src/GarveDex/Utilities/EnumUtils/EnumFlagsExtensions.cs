using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Utilities.EnumUtils
{
    public static partial class EnumFlagsExtensions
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
    }
}
