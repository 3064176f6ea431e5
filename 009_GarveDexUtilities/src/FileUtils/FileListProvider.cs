using System.Collections.Generic;
using System.IO;

namespace GarveDex.Utilities.FileUtils
{
    /// <summary>
    /// The files of a folder (and of its subfolders where the search option says so); none where the folder is missing.
    /// </summary>
    public class FileListProvider
    {
        private readonly string _path;
        private readonly SearchOption _searchOption;

        public FileListProvider(string path, SearchOption searchOption)
        {
            _path = path;
            _searchOption = searchOption;
        }

        public IEnumerable<string> GetObjectsFromPath()
        {
            return GetFilesFiltered(_path, "*", _searchOption);
        }

        public static string[] GetFilesFiltered(string path, string searchPattern, SearchOption searchOption)
        {
            return Directory.Exists(path) ? Directory.GetFiles(path, searchPattern, searchOption) : new string[0];
        }
    }
}
