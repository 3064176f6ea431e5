using System.Collections.Generic;
using GarveDex.CollectionExtensions;

namespace GarveDex.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Reads all items, or one by its id as a value that may be missing.
    /// </summary>
    public interface IGetRepositoryWithMaybe<T> : IGetRepositoryWithId<T>
    {
        Maybe<T> Get(string id);
    }
}
