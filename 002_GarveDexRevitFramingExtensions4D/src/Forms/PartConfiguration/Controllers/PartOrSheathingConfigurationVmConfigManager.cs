using System;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using GarveDex.CommonControls.UI.TreeConfiguration;
using GarveDex.CommonControls.UI.TreeConfiguration.Configuration;
using GarveDex.Repository.Configuration;
using GarveDex.Repository.Repositories.Implementations;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;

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
    /// the repository it is given. The window's OK (its bottom button, which UseOkWithCancel closes it with after
    /// this) hands the configuration shown, as edited, to the repository as the part's, and closes it as accepted;
    /// its Save writes the configuration among the saved ones and accepts nothing.
    /// </summary>
    public class SinglePartOrSheathingConfigurationVmConfigManager<T> : PartOrSheathingConfigurationVmConfigManager<T>
        where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        public SinglePartOrSheathingConfigurationVmConfigManager(TreeConfigMainWindow form, Document doc, GenericRepository<T> repository)
            : base(form, doc, repository)
        {
            form.buttonSave.Click += (sender, e) =>
            {
                ((ModifySingePartOrSheathingConfigurationVmRepository<T>)repository).GetDefaultConfig().Item = GetCurentConfig();
                Window.Saved = true;
            };
        }

        public override void btSave_Click(object sender, RoutedEventArgs e) => SaveAndSetDefaultConfig();
    }
}
