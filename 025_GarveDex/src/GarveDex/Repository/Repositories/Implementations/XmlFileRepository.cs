using System.IO;
using System.Xml.Serialization;

namespace GarveDex.Repository.Repositories.Implementations
{
    /// <summary>
    /// One item of type T kept as one XML file.
    /// </summary>
    public class XmlFileRepository<T> where T : class
    {
        public XmlFileRepository(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>
        /// The item the file holds; null where there is no file yet.
        /// </summary>
        public T Load()
        {
            if (!File.Exists(Path))
                return null;

            using (var stream = File.OpenRead(Path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public void Save(T item)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
            using (var stream = File.Create(Path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, item);
            }
        }
    }
}
