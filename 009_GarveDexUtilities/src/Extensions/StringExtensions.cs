using System.Globalization;

namespace GarveDex.Utilities.Extensions
{
    public static partial class StringExtensions
    {
        /// <summary>
        /// The whole number a value of the numbering table holds as text; 0 where it holds none.
        /// </summary>
        public static int DBValueToInteger(this string value)
        {
            return double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double number) ? (int)number : 0;
        }

        /// <summary>
        /// The text with its placeholders filled, formatted invariantly.
        /// </summary>
        public static string FormatInvariant(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
