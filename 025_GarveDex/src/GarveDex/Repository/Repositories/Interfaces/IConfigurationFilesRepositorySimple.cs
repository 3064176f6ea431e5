using System.Collections.Generic;
using GarveDex.Repository.Common;

namespace GarveDex.Repository.Repositories.Interfaces
{
    /// <summary>
    /// The configurations that a folder's files hold, and the one to use when none is chosen.
    /// </summary>
    public interface IConfigurationFilesRepositorySimple<T>
    {
        IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; }

        DeserializedObjectFromFile<T> GetDefaultConfig();
    }
}
