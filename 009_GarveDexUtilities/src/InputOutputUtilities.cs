using System;
using System.IO;
using System.Windows.Forms;
using Ac.Mui;

namespace GarveDex.Utilities
{
    public static partial class InputOutputUtilities
    {
        /// <summary>
        /// The longest full path a file may have (MAX_PATH less the terminating null).
        /// </summary>
        public const int MaxPathLength = 259;

        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public static bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public static void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Deletes the file if it is there; a file that can't be deleted stays.
        /// </summary>
        public static void DeleteFile(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    RemoveReadOnlyAtribute(path);
                    File.Delete(path);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void CopyFile(string source, string destination)
        {
            File.Copy(source, destination, true);
        }

        public static void CopyDirectoryAndSubDirectories(string source, string destination, bool overwrite)
        {
            Directory.CreateDirectory(destination);
            foreach (var file in Directory.GetFiles(source))
            {
                var target = Path.Combine(destination, Path.GetFileName(file));
                if (overwrite || !File.Exists(target))
                {
                    File.Copy(file, target, true);
                }
            }

            foreach (var directory in Directory.GetDirectories(source))
            {
                CopyDirectoryAndSubDirectories(directory, Path.Combine(destination, Path.GetFileName(directory)), overwrite);
            }
        }

        public static bool RemoveReadOnlyAtribute(string path)
        {
            try
            {
                var attributes = File.GetAttributes(path);
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    File.SetAttributes(path, attributes & ~FileAttributes.ReadOnly);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// False when the full path is longer than a file path may be.
        /// </summary>
        public static bool CheckFilePathLength(string path, bool showMessage)
        {
            bool isValid = path.Length <= MaxPathLength;
            if (!isValid && showMessage)
            {
                MessageBox.Show(string.Format(Localization.GetString("messagePathTooLong"), path));
            }

            return isValid;
        }
    }
}
