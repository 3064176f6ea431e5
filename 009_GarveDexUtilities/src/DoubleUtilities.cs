using System;
using System.Linq;

namespace GarveDex.Utilities
{
    /// <summary>
    /// Comparisons of doubles (lengths in feet, angles in radians) with one tolerance.
    /// </summary>
    public static class DoubleUtilities
    {
        public const double Tolerance = 1.0e-6;

        public static bool IsDoublesEqual(this double a, double b)
        {
            return Math.Abs(a - b) < Tolerance;
        }

        public static bool AreNotEqual(this double a, double b)
        {
            return !IsDoublesEqual(a, b);
        }

        public static bool IsZero(this double value)
        {
            return IsDoublesEqual(value, 0);
        }

        public static bool IsValidAndNonZero(this double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value) && !IsZero(value);
        }

        public static bool IsMoreThenZero(this double value)
        {
            return IsMoreAndNotEqual(value, 0);
        }

        public static bool IsMoreAndNotEqual(this double a, double b)
        {
            return a > b && !IsDoublesEqual(a, b);
        }

        public static bool IsMoreOrEqual(this double a, double b)
        {
            return a > b || IsDoublesEqual(a, b);
        }

        public static bool IsLessAndNotEqual(this double a, double b)
        {
            return a < b && !IsDoublesEqual(a, b);
        }

        public static bool IsLessOrEqual(this double a, double b)
        {
            return a < b || IsDoublesEqual(a, b);
        }

        public static double GetMin(params double[] values)
        {
            return values.Min();
        }

        public static double GetMax(params double[] values)
        {
            return values.Max();
        }

        /// <summary>
        /// True for an angle (radians) of 0, PI or 2*PI, within the tolerance.
        /// </summary>
        public static bool Is0Or180Or360Angle(double angle)
        {
            return IsZero(angle) || IsDoublesEqual(angle, Math.PI) || IsDoublesEqual(angle, 2 * Math.PI);
        }

        /// <summary>
        /// Sine with results within the tolerance of zero returned as exactly zero.
        /// </summary>
        public static double SafeSin(double angle)
        {
            return ZeroIfNearZero(Math.Sin(angle));
        }

        public static double SafeCos(double angle)
        {
            return ZeroIfNearZero(Math.Cos(angle));
        }

        public static double SafeTan(double angle)
        {
            return ZeroIfNearZero(Math.Tan(angle));
        }

        private static double ZeroIfNearZero(double value)
        {
            return IsZero(value) ? 0 : value;
        }

        public static double MillimetersToFeet(double millimeters)
        {
            return millimeters / 304.8;
        }

        public static double CircleArea(double radius)
        {
            return Math.PI * radius * radius;
        }

        /// <summary>
        /// Whether the value is zero within the tolerance.
        /// </summary>
        public static bool IsDoublesEqual(double a)
        {
            return IsDoublesEqual(a, 0);
        }

        /// <summary>
        /// Whether the angle (radians) is a full turn or none.
        /// </summary>
        public static bool Is0Or360Angle(this double angle)
        {
            return IsDoublesEqual(angle, 0) || IsDoublesEqual(System.Math.Abs(angle), 2 * System.Math.PI);
        }
    }
}
