namespace GarveDex.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A folder that keeps items of type T, one file an item, by name.
    /// </summary>
    public interface IDirectoryRepository<T>
    {
        string Path { get; }

        T Read(string name);

        void Save(T item, string name);

        void Delete(string name);
    }
}
