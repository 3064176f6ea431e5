using System.IO;

namespace GarveDex.Repository.Common
{
    /// <summary>
    /// An object read from a file, with that file; FileRep is null for an object that no file holds yet.
    /// </summary>
    public class DeserializedObjectFromFile<T>
    {
        public DeserializedObjectFromFile(T item)
        {
            Item = item;
        }

        public DeserializedObjectFromFile(T item, string file) : this(item)
        {
            FileRep = file == null ? null : new FileInfo(file);
        }

        public T Item { get; set; }

        public FileInfo FileRep { get; set; }
    }
}
