using System;
using System.Collections.Generic;

namespace GarveDex.Utilities.Comparers
{
    /// <summary>
    /// Doubles are equal when they differ by less than 10^-precision; equal values give the same hash by rounding.
    /// </summary>
    public class DoubleEqualityComparerWithTolerance : IEqualityComparer<double>
    {
        private readonly int _precision;
        private readonly double _tolerance;

        public DoubleEqualityComparerWithTolerance() : this(4) { }

        public DoubleEqualityComparerWithTolerance(int precision)
        {
            _precision = precision;
            _tolerance = Math.Pow(10, -precision);
        }

        public bool Equals(double x, double y)
        {
            return Math.Abs(x - y) < _tolerance;
        }

        public int GetHashCode(double value)
        {
            return Math.Round(value, _precision - 1).GetHashCode();
        }
    }
}
