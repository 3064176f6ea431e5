namespace GarveDex.Utilities
{
    public static partial class DoubleUtilities
    {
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
