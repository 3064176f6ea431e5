using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GarveDex.Repository.Common;
using GarveDex.Repository.Data.Factory.Interfaces;

namespace GarveDex.Repository.Data.Factory.Implemantations
{
    /// <summary>
    /// Reads the T that an XML file holds; a missing file holds none.
    /// </summary>
    public class XmlFullReaderFactory<T> : IFactory<T, string>
    {
        public T Construct(string file)
        {
            if (!File.Exists(file))
            {
                return default;
            }
            using (var stream = File.OpenRead(file))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }

    /// <summary>
    /// Reads every T that the XML files of a folder hold, with their files.
    /// </summary>
    public class XmlRepositoryFullReaderFactory<T> : IFactory<List<DeserializedObjectFromFile<T>>, string>
    {
        public List<DeserializedObjectFromFile<T>> Construct(string path) =>
            new SerializedTypeProvider(path).GetObjectsAndFileInfoFromPath<T>(false);
    }
}
