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
    }
}
