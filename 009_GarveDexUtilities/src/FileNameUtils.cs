using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;

namespace GarveDex.Utilities
{
    public static partial class FileNameUtils
    {
        /// <summary>
        /// A name is valid when it is not blank and holds no character that a file name may not hold.
        /// </summary>
        public static bool IsFileNameValid(string fileName, bool showMessage)
        {
            bool isValid = !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
            if (!isValid && showMessage)
            {
                MessageBox.Show(string.Format(Localization.GetString("globalMessageFileNameIsNotValid"), fileName));
            }

            return isValid;
        }

        public static string FixFileNameValid(string fileName)
        {
            var invalid = Path.GetInvalidFileNameChars();
            return new string(fileName.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// A name for a temporary file beside the given one.
        /// </summary>
        public static string GetFileTempName(string fullPath)
        {
            return Path.Combine(Path.GetDirectoryName(fullPath), Path.GetFileNameWithoutExtension(fullPath) + "_tmp" + Path.GetExtension(fullPath));
        }
    }
}
