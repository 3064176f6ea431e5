using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The configurations box of the framing configuration window: the framing configurations of the repository, the
    /// one chosen shown in the tabs, saved by the Save button and deleted by the Delete button.
    /// </summary>
    public class MultiConfigController : IMultiConfigController
    {
        private readonly MainWindow _form;
        private readonly Document _doc;

        public MultiConfigController(MainWindow form, Document doc)
        {
            _form = form;
            _doc = doc;
            form.cbConfigsA.DisplayMemberPath = nameof(FrameConfigurationInfo.ConfigurationName);
            ShowConfigurations();
            form.cbConfigsA.SelectionChanged += (sender, args) => form.ReloadConfigurationInUI();
            form.btSaveA.Click += (sender, args) => form.WPF?.PersistConfig(doc);
            form.DeleteMenuItem.Click += (sender, args) =>
            {
                WallPlusConfigRepository.GetCachedConfigurationsRepository().Delete(form.CurrentConfiguration);
                ShowConfigurations();
            };
        }

        private void ShowConfigurations()
        {
            _form.cbConfigsA.ItemsSource = WallPlusConfigRepository.GetCachedConfigurationsRepository().Configurations.Select(x => x.Item).ToList();
            _form.cbConfigsA.SelectedIndex = _form.cbConfigsA.Items.Count > 0 ? 0 : -1;
        }

        /// <summary>A predefined configuration can't be deleted.</summary>
        public void SetConfigurationControls()
        {
            _form.DeleteMenuItem.IsEnabled = _form.CurrentConfiguration?.IsPedefinedConfig == false;
        }

        /// <summary>The configuration type or material changed in the tabs: the edits are taken in and the tabs built again for them.</summary>
        public void RefreshControls(ConfigurationType ct, StructuralMaterialType mt)
        {
            _form.WPF?.UpdateTotalFrameModel(_doc);
            _form.ReloadConfigurationInUI();
        }
    }
}
