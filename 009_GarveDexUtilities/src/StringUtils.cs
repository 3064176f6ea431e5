using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace GarveDex.Utilities
{
    public static class StringUtils
    {
        /// <summary>
        /// The current local time, e.g. "2024-05-31 14.05.09"; no characters that a file name may not hold.
        /// </summary>
        public static string GetTimeStamp()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss");
        }

        /// <summary>
        /// Trims a relative file name (folders allowed) and replaces the characters a path may not hold with '_'.
        /// </summary>
        public static string PrepareFileName(string fileName)
        {
            var invalid = Path.GetInvalidPathChars().Concat(new[] { ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            return new string(fileName.Trim().Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>True when the text ends in digits; <paramref name="number"/> is their value (0 where it doesn't).</summary>
        public static bool EndsWithInt(this string text, out int number)
        {
            Match match = Regex.Match(text ?? string.Empty, @"(\d+)$");
            number = 0;
            return match.Success && int.TryParse(match.Groups[1].Value, out number);
        }
    }
}
