using System.Collections.Generic;
using System.Linq;
using GarveDex.Repository.Configuration;
using GarveDex.Repository.Repositories.Implementations;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration
{
    /// <summary>
    /// The saved sheathing configurations (SheathingConfigurationVM, in GetSplitSheathingPartsConfigPath) or part
    /// configurations (PartConfigurationVM, in GetSplitPartsConfigPath); where none is saved, a default one is.
    /// </summary>
    public class PartOrSheathingConfigurationVmRepository<T> : GenericRepository<T>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        private PartOrSheathingConfigurationVmRepository() : base(true)
        {
        }

        public static PartOrSheathingConfigurationVmRepository<T> GetRepository()
        {
            var repository = new PartOrSheathingConfigurationVmRepository<T>();
            repository.Init();
            if (!repository.Configurations.Any())
            {
                var configuration = new T { ConfigurationName = "Default Configuration" };
                if (configuration is PartConfigurationVM partConfiguration)
                {
                    // a new part configuration has no legacy offsets to migrate its opening settings from
                    partConfiguration.OpeningsSettings = new PanelingAdditionalOpeningOffset();
                }
                configuration.Persist();
                repository.ReLoad();
            }

            return repository;
        }

        public override string GetPath()
        {
            return typeof(T) == typeof(SheathingConfigurationVM)
                ? GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath()
                : GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
        }

        /// <summary>
        /// The configurations read; this repository holds only saved ones, whatever the flag.
        /// </summary>
        public List<T> GetConfigBaseInfo(bool trueToGetNotSaveToSettingsConfigurationTooIfPossible)
        {
            return Configurations.Select(x => x.Item).Where(x => x != null).ToList();
        }
    }
}
