using System;
using System.IO;

namespace Ac.Logging
{
    /// <summary>
    /// A log file that each line is appended to; the folder is created on the first write.
    /// </summary>
    public class FileLog
    {
        private readonly object _lock = new object();

        public FileLog(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        public void WriteLine(string text)
        {
            lock (_lock)
            {
                var folder = Path.GetDirectoryName(FilePath);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                File.AppendAllText(FilePath, text + Environment.NewLine);
            }
        }
    }
}
