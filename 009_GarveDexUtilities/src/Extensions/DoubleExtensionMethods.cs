/*
 * Thin wrappers that pass to DoubleUtilities, so they all share its 1e-6 tolerance.
 */
namespace GarveDex.Utilities.Extensions
{
    /// <summary>
    /// Double comparisons for callers that import GarveDex.Utilities.Extensions; the tolerance is DoubleUtilities'.
    /// </summary>
    public static partial class DoubleExtensionMethods
    {
        /// <summary>
        /// This one is not an extension method, so it is called on the class.
        /// </summary>
        public static bool IsDoublesEqual(double a, double b)
        {
            return DoubleUtilities.IsDoublesEqual(a, b);
        }

        public static bool IsDoubleEqual(this double a, double b)
        {
            return DoubleUtilities.IsDoublesEqual(a, b);
        }

        public static bool IsLesOrEqual(this double a, double b)
        {
            return DoubleUtilities.IsLessOrEqual(a, b);
        }

        public static bool IsNegative(this double a)
        {
            // A value within the tolerance below zero, such as -1e-7, counts as zero and is not
            // negative.
            return DoubleUtilities.IsLessAndNotEqual(a, 0);
        }

        public static bool IsZeroOrMore(this double a)
        {
            return DoubleUtilities.IsMoreOrEqual(a, 0);
        }
    }
}
