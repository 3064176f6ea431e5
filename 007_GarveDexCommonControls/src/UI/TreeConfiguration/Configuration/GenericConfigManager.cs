using System;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Repository.Configuration;
using GarveDex.Repository.Repositories.Implementations;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Configuration
{
    /// <summary>
    /// The configuration manager as a tree configuration window's shower holds it: it gives the view model of the
    /// configuration chosen.
    /// </summary>
    public interface IGenericConfigManager<out TVm>
    {
        TVm GetCurentConfigVM();
    }

    /// <summary>
    /// Lists a repository's configurations in the window's configuration box, binds the window to the view model of
    /// the one chosen, and saves it where the window's save button is pressed.
    /// </summary>
    public class GenericConfigManager<TConfig, TVm> : ConfigManagerBase, IGenericConfigManager<TVm>
        where TConfig : class, IXmlConfiguration, IXmlConfigurationWithPersistance<TConfig>
        where TVm : TreeWindowVM
    {
        private readonly Func<TConfig, TVm> _createVm;
        private TVm _currentVm;

        public GenericConfigManager(GenericRepository<TConfig> repository, Func<TConfig, TVm> createVm, TreeConfigMainWindow form, Document doc, string activateConfiguration = "")
            : base(doc, form)
        {
            _createVm = createVm;
            PathToConfigs = repository.GetPath();
            var configs = repository.Configurations.Select(x => x.Item).Where(x => x != null).ToList();
            CbConfigs = form.cbConfigsA;
            CbConfigs.DisplayMemberPath = nameof(IXmlConfiguration.ConfigurationName);
            CbConfigs.ItemsSource = configs;
            CbConfigs.SelectedItem = configs.FirstOrDefault(x => x.ConfigurationName == activateConfiguration) ?? configs.FirstOrDefault();
            CbConfigs.SelectionChanged += (sender, e) => Window.BindCurrentConfig(GetCurentConfigVM());
            form.btSaveA.Click += btSave_Click;
        }

        public TConfig GetCurentConfig()
        {
            return CbConfigs.SelectedItem as TConfig;
        }

        public TVm GetCurentConfigVM()
        {
            var config = GetCurentConfig();
            if (config == null)
            {
                return null;
            }
            if (_currentVm == null || _currentVm.Data != config)
            {
                _currentVm = _createVm(config);
            }
            return _currentVm;
        }

        public virtual void btSave_Click(object sender, RoutedEventArgs e)
        {
            if (SaveAndSetDefaultConfig())
            {
                Window.Saved = true;
            }
        }

        /// <summary>
        /// Persists the chosen configuration and makes it the default of this manager.
        /// </summary>
        public virtual bool SaveAndSetDefaultConfig()
        {
            var config = GetCurentConfig();
            if (config == null || !config.Persist())
            {
                return false;
            }
            DefaultConfigName = config.ConfigurationName;
            return true;
        }
    }
}
