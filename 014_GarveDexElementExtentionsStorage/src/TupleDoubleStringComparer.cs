/*
 * Compares (number, text) pairs: the texts must match exactly, and the numbers need only be equal
 * as judged by DoubleUtilities.IsDoublesEqual.
 */
using System;
using System.Collections.Generic;
using GarveDex.Utilities;

namespace GarveDex.ElementExtentions.StorageClasses.CNC
{
    public class TupleDoubleStringComparer : IEqualityComparer<Tuple<double, string>>
    {
        public bool Equals(Tuple<double, string>? x, Tuple<double, string>? y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null)
                return false;
            return x.Item2 == y.Item2 && DoubleUtilities.IsDoublesEqual(x.Item1, y.Item1);
        }

        public int GetHashCode(Tuple<double, string> obj)
        {
            // Only the text feeds the hash, because pairs judged equal may hold slightly different
            // numbers, and hashing the number would split them. A null text hashes to 0.
            return obj.Item2?.GetHashCode() ?? 0;
        }
    }
}
