using System.Collections.Generic;
using System.Linq;
using GarveDex.Repository.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs
{
    /// <summary>
    /// The configurations of one folder, one XML file each, read in the background.
    /// </summary>
    public abstract class XmlConfigurationRepositoryBase<T> : AsyncFileConfigurationRepository<T> where T : class
    {
        protected XmlConfigurationRepositoryBase(string path) : base(new ParallelFileLoader<T>(path))
        {
            PathToDirectory = path;
        }

        public string PathToDirectory { get; }

        public override DeserializedObjectFromFile<T> GetDefaultConfig() => Configurations.FirstOrDefault();

        /// <summary>
        /// The configurations read from the folder. Every one of them is a file, so there are none held only in
        /// memory to add, whatever is asked.
        /// </summary>
        public List<T> GetConfigBaseInfo(bool trueToGetNotSaveToSettingsConfigurationTooIfPossible)
            => Configurations.Where(x => x?.Item != null).Select(x => x.Item).ToList();
    }
}
