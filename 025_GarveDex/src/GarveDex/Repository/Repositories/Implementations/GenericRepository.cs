using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarveDex.Repository.Common;

namespace GarveDex.Repository.Repositories.Implementations
{
    /// <summary>
    /// The configurations of type T that the XML files of a folder hold; a subclass names the folder (GetPath).
    /// Init reads them, ReLoad reads them again after a configuration persisted itself.
    /// </summary>
    public abstract class GenericRepository<T>
    {
        private readonly bool _createDirectoryIfNotExists;
        private List<DeserializedObjectFromFile<T>> _configurations = new List<DeserializedObjectFromFile<T>>();

        protected GenericRepository(bool createDirectoryIfNotExists)
        {
            _createDirectoryIfNotExists = createDirectoryIfNotExists;
        }

        public IEnumerable<DeserializedObjectFromFile<T>> Configurations => _configurations;

        public abstract string GetPath();

        public void Init()
        {
            string path = GetPath();
            if (_createDirectoryIfNotExists && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            _configurations = OnAllConfigurationsWasReadFromRepository(
                new SerializedTypeProvider(path).GetObjectsAndFileInfoFromPath<T>(false)).ToList();
        }

        public void ReLoad() => Init();

        /// <summary>
        /// Lets a subclass check, mend or drop the configurations read.
        /// </summary>
        protected virtual IEnumerable<DeserializedObjectFromFile<T>> OnAllConfigurationsWasReadFromRepository(
            IEnumerable<DeserializedObjectFromFile<T>> configs)
        {
            return configs;
        }

        /// <summary>
        /// Holds the configurations given in place of those read.
        /// </summary>
        protected void SetConfigurationsList(IEnumerable<DeserializedObjectFromFile<T>> configurations)
        {
            _configurations = configurations.ToList();
        }
    }
}
