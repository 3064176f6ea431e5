using System.Collections.Generic;

namespace GarveDex.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Reads all items, each of which has an id.
    /// </summary>
    public interface IGetRepositoryWithId<T>
    {
        List<T> Get();
    }
}
