using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace GarveDex.Repository.Common
{
    /// <summary>
    /// Reads the objects that the XML files of a folder hold.
    /// </summary>
    public class SerializedTypeProvider
    {
        private readonly string _path;

        public SerializedTypeProvider(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Every *.xml file of the folder (and of its subfolders, when asked) that holds a T, with its file; files
        /// that hold something else, or are broken, are passed over. A missing folder holds nothing.
        /// </summary>
        public List<DeserializedObjectFromFile<T>> GetObjectsAndFileInfoFromPath<T>(bool includeSubdirectories)
        {
            var result = new List<DeserializedObjectFromFile<T>>();
            if (!Directory.Exists(_path))
            {
                return result;
            }
            var serializer = new XmlSerializer(typeof(T));
            var searchOption = includeSubdirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            foreach (string file in Directory.GetFiles(_path, "*.xml", searchOption))
            {
                try
                {
                    using (var stream = File.OpenRead(file))
                    {
                        if (serializer.Deserialize(stream) is T item)
                        {
                            result.Add(new DeserializedObjectFromFile<T>(item, file));
                        }
                    }
                }
                catch (System.InvalidOperationException)
                {
                }
            }
            return result;
        }
    }
}
