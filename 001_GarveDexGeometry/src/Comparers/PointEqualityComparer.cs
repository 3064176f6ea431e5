/*
 * Treats points as equal when PointUtils finds their coordinates within a tolerance of 10 to the
 * minus precision, which is 1e-4 by default. The hash XORs per-coordinate hashes from a
 * tolerance-based double comparer built with the same precision.
 */
using Autodesk.Revit.DB;
using GarveDex.Utilities.Comparers;
using System;
using System.Collections.Generic;

namespace GarveDex.Geometry.Comparers
{
    public class PointEqualityComparer : IEqualityComparer<XYZ>
    {
        private readonly int _precision;

        private readonly double _tolerance;

        private DoubleEqualityComparerWithTolerance _doubleEqualityComparer;

        public PointEqualityComparer() : this(4) { }

        public PointEqualityComparer(int precision)
        {
            _precision = precision;
            _tolerance = Math.Pow(10, -_precision);
            _doubleEqualityComparer = new DoubleEqualityComparerWithTolerance(_precision);
        }

        public bool Equals(XYZ x, XYZ y) => 
            PointUtils.IsTwoPointsEqualByDoubleComparison(x, y, _tolerance);

        /// <summary>
        /// XOR does not depend on order across X, Y and Z, so a point and any permutation of its
        /// coordinates hash alike, for example (1,2,3) and (3,2,1).
        /// </summary>
        public int GetHashCode(XYZ point) =>
            _doubleEqualityComparer.GetHashCode(point.X) ^
            _doubleEqualityComparer.GetHashCode(point.Y) ^
            _doubleEqualityComparer.GetHashCode(point.Z);
    }
}
