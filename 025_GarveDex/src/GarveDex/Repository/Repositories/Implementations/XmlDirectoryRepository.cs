/*
 * Keeps each item of type T as its own XML file in one folder, named by the caller's name plus
 * ".xml". Save writes the file with XmlSerializer, while Read only builds the file's path and
 * leaves the parsing to the factory given at construction.
 */
using System.IO;
using System.Xml.Serialization;
using GarveDex.Repository.Data.Factory.Interfaces;
using GarveDex.Repository.Repositories.Interfaces;

namespace GarveDex.Repository.Repositories.Implementations
{
    /// <summary>
    /// A folder that keeps items of type T as XML files named after them.
    /// </summary>
    public class XmlDirectoryRepository<T> : IDirectoryRepository<T>
    {
        private readonly IFactory<T, string> _reader;

        public XmlDirectoryRepository(string path, IFactory<T, string> reader)
        {
            Path = path;
            _reader = reader;
        }

        public string Path { get; }

        /// <summary>
        /// Does not check that the file exists; the factory receives the path as it is.
        /// </summary>
        public T Read(string name) => _reader.Construct(FileOf(name));

        public void Save(T item, string name)
        {
            // Creates the folder on first save, so the folder need not exist beforehand;
            // File.Create then overwrites any file of the same name.
            Directory.CreateDirectory(Path);
            using (var stream = File.Create(FileOf(name)))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, item);
            }
        }

        public void Delete(string name)
        {
            if (File.Exists(FileOf(name)))
            {
                File.Delete(FileOf(name));
            }
        }

        /// <summary>
        /// For example, Path "C:\cfg" and name "Main" give "C:\cfg\Main.xml".
        /// </summary>
        private string FileOf(string name) => System.IO.Path.Combine(Path, name + ".xml");
    }
}
