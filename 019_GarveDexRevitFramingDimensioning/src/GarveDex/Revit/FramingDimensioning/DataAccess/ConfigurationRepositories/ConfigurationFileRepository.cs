using System.Collections.Generic;
using System.Linq;
using GarveDex.CollectionExtensions;
using GarveDex.Repository.Common;
using GarveDex.Repository.Data.Factory.Implemantations;
using GarveDex.Repository.Repositories.Implementations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Config;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories;

namespace GarveDex.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories
{
    /// <summary>
    /// The configurations of a folder, one XML file each, named after the configuration.
    /// </summary>
    public class ConfigurationFileRepository<T> : IRepository<T> where T : IConfiguration
    {
        private readonly XmlDirectoryRepository<T> _directory;

        public ConfigurationFileRepository(string path)
        {
            _directory = new XmlDirectoryRepository<T>(path, new XmlFullReaderFactory<T>());
        }

        public List<T> Get()
        {
            return new SerializedTypeProvider(_directory.Path).GetObjectsAndFileInfoFromPath<T>(false).Select(c => c.Item).ToList();
        }

        /// <summary>
        /// The configuration of that name; none where the folder has no such file.
        /// </summary>
        public Maybe<T> Get(string id)
        {
            T configuration = _directory.Read(id);
            return configuration == null ? Maybe<T>.None() : Maybe<T>.Some(configuration);
        }

        public void Save(T item)
        {
            _directory.Save(item, item.Name);
        }

        public void Delete(object id)
        {
            _directory.Delete(id.ToString());
        }
    }
}
