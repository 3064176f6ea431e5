using System;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using GarveDex.CommonControls.UI.TreeConfiguration;
using GarveDex.CommonControls.UI.TreeConfiguration.Configuration;
using GarveDex.Repository.Configuration;
using GarveDex.Repository.Repositories.Implementations;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Controllers
{
    /// <summary>
    /// The configuration manager of the sheathing and part configuration window: lists the repository's
    /// configurations and shows the one chosen in the configuration tree, and tells when one is chosen, duplicated,
    /// renamed or deleted, so that the host links follow.
    /// </summary>
    public class PartOrSheathingConfigurationVmConfigManager<T> : GenericConfigManager<T, PartOrSheathingConfigurationTreeWindowVM<T>>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        public PartOrSheathingConfigurationVmConfigManager(TreeConfigMainWindow form, Document doc, GenericRepository<T> repository)
            : base(repository, config => new PartOrSheathingConfigurationTreeWindowVM<T>(doc, config), form, doc)
        {
            CbConfigs.SelectionChanged += (sender, e) =>
                ConfigurationChanged?.Invoke(this, new ConfigurationChangedEventArgs<T>(GetCurentConfig()));
        }

        public ComboBox cbConfigs => CbConfigs;

        public event EventHandler<ConfigurationChangedEventArgs<T>> ConfigurationChanged;

        public event EventHandler<ConfigurationDuplicatedEventArgs> ConfigurationDuplicated;

        public event EventHandler<ConfigurationRenamedEventArgs> ConfigurationRenamed;

        public event EventHandler<ConfigurationDeletedEventArgs> ConfigurationDeleted;
    }

    /// <summary>
    /// The configuration manager of the window that modifies the configuration of one part: the configurations of
    /// the repository it is given.
    /// </summary>
    public class SinglePartOrSheathingConfigurationVmConfigManager<T> : PartOrSheathingConfigurationVmConfigManager<T>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        public SinglePartOrSheathingConfigurationVmConfigManager(TreeConfigMainWindow form, Document doc, GenericRepository<T> repository)
            : base(form, doc, repository)
        {
        }
    }
}
