using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Repository.Common;
using GarveDex.Repository.Data.Factory.Interfaces;
using GarveDex.Repository.Repositories.Interfaces;

namespace GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Services
{
    /// <summary>
    /// Which configuration of a folder was the current one when a window last closed.
    /// </summary>
    public class CurrentRepository
    {
        public string GUID { get; set; }

        public string ConfigurationName { get; set; }
    }

    /// <summary>
    /// Keeps the current configuration of a folder in a CurrentRepository file of that folder.
    /// </summary>
    public class CurrentRepositoryProvider<T> : IProvider<CurrentRepository>
    {
        public const string FileName = nameof(CurrentRepository) + ".xml";

        private readonly IDirectoryRepository<T> _directory;
        private readonly IFactory<List<DeserializedObjectFromFile<CurrentRepository>>, string> _reader;

        public CurrentRepositoryProvider(IDirectoryRepository<T> directory,
            IFactory<List<DeserializedObjectFromFile<CurrentRepository>>, string> reader)
        {
            _directory = directory;
            _reader = reader;
        }

        /// <summary>
        /// The current configuration; null while none was kept.
        /// </summary>
        public CurrentRepository Provide() => _reader.Construct(_directory.Path).FirstOrDefault()?.Item;

        public void Set(string guid, string configurationName)
        {
            Directory.CreateDirectory(_directory.Path);
            using (var stream = File.Create(Path.Combine(_directory.Path, FileName)))
            {
                new XmlSerializer(typeof(CurrentRepository)).Serialize(stream,
                    new CurrentRepository { GUID = guid, ConfigurationName = configurationName });
            }
        }
    }
}
