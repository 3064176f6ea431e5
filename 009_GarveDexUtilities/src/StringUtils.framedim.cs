using System.Text.RegularExpressions;

namespace GarveDex.Utilities
{
    public static partial class StringUtils
    {
        /// <summary>True when the text ends in digits; <paramref name="number"/> is their value (0 where it doesn't).</summary>
        public static bool EndsWithInt(this string text, out int number)
        {
            Match match = Regex.Match(text ?? string.Empty, @"(\d+)$");
            number = 0;
            return match.Success && int.TryParse(match.Groups[1].Value, out number);
        }
    }
}
