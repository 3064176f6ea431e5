using System;
using System.IO;
using System.Linq;

namespace GarveDex.Utilities
{
    public static partial class StringUtils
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
    }
}
