using System;
using System.IO;
using System.Text;

namespace GarveDex.Utilities.FileUtils
{
    public static partial class FileInfoUtils
    {
        public static DateTime GetLastWriteTime(string path)
        {
            return File.GetLastWriteTime(path);
        }

        public static DateTime GetCreationTime(string path)
        {
            return File.GetCreationTime(path);
        }

        public static void SetLastWriteTime(string path, DateTime time)
        {
            File.SetLastWriteTime(path, time);
        }

        public static void SetCreationTime(string path, DateTime time)
        {
            File.SetCreationTime(path, time);
        }

        /// <summary>
        /// The encoding that the file's byte order mark names; a file without one is read as the system's default code page.
        /// </summary>
        public static Encoding GetEncoding(string path)
        {
            using (var reader = new StreamReader(path, Encoding.Default, true))
            {
                reader.Peek();
                return reader.CurrentEncoding;
            }
        }
    }
}
