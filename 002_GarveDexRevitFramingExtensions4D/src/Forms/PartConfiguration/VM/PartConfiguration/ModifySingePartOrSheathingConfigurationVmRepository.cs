using System.Collections.Generic;
using System.Linq;
using GarveDex.Repository.Common;
using GarveDex.Repository.Configuration;
using GarveDex.Repository.Repositories.Implementations;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration
{
    /// <summary>
    /// The configurations that the modification window of one part offers: first the configuration last applied
    /// to the part (its default), then the saved ones.
    /// </summary>
    public class ModifySingePartOrSheathingConfigurationVmRepository<T> : GenericRepository<T>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        private readonly DeserializedObjectFromFile<T> _defaultConfig;

        public ModifySingePartOrSheathingConfigurationVmRepository(PartOrSheathingConfiguration appliedConfiguration) : base(false)
        {
            _defaultConfig = new DeserializedObjectFromFile<T>((appliedConfiguration.SheathingConfiguration as T) ?? (appliedConfiguration.PanelingConfiguration as T));
            SetConfigurationsList(new[] { _defaultConfig });
        }

        public List<DeserializedObjectFromFile<T>> SetConfigurations
        {
            set => SetConfigurationsList(value);
        }

        public override string GetPath()
        {
            return typeof(T) == typeof(SheathingConfigurationVM)
                ? GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath()
                : GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
        }

        /// <summary>
        /// The configuration the window shows first: the one last applied to the part; after the window's OK, the
        /// one that it accepted.
        /// </summary>
        public DeserializedObjectFromFile<T> GetDefaultConfig()
        {
            return _defaultConfig;
        }

        /// <summary>
        /// Brings a configuration read from a part's storage up to date, as those read from files are.
        /// </summary>
        public static void OnDeserializedFillNeededData(T configuration)
        {
            (configuration as PartConfigurationVM)?.MigrateObsoleteOpeningOffsetsSettings();
        }
    }
}
