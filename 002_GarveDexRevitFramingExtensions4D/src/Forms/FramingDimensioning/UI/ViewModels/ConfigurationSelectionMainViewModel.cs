/*
 * Lists the repository's configurations by name and keeps one of them chosen, for a dialog that
 * closes through OK or Cancel. The constructor reads the names and chooses the last used one. Edit
 * opens the configuration tree window and then reads the names again, keeping the chosen name
 * where it still exists. The title is set only when SetSmartDimensionsTexts is called.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The window where a configuration is chosen before a command runs: the configurations by name, the last used
    /// one chosen first; Edit opens the configuration tree window, OK / Cancel close with their result.
    /// </summary>
    public class ConfigurationSelectionMainViewModel : ViewModelBaseForDetails
    {
        private readonly IRepository<MeasureConfiguration> _configurationRepository;
        private readonly MainTreeViewModelProvider _mainTreeViewModelProvider;
        private string _selectedConfiguration;

        public ConfigurationSelectionMainViewModel(IRepository<MeasureConfiguration> configurationRepository, MainTreeViewModelProvider mainTreeViewModelProvider, IProvider<string> lastConfigProvider)
        {
            _configurationRepository = configurationRepository;
            _mainTreeViewModelProvider = mainTreeViewModelProvider;
            LoadConfigurations(lastConfigProvider.Provide());
            // OK can run only while a name is chosen; with no configurations SelectedConfiguration
            // stays null, so the dialog can then only be cancelled.
            OkCommand = new RelayCommand(_ => CloseView(true), _ => SelectedConfiguration != null);
            CancelCommand = new RelayCommand(_ => CloseView(false));
            EditConfigurationsCommand = new RelayCommand(_ => EditConfigurations());
        }

        public string Title { get; private set; }

        public List<string> Configurations { get; private set; }

        /// <summary>The name of the configuration chosen.</summary>
        public string SelectedConfiguration
        {
            get => _selectedConfiguration;
            set => SetProperty(ref _selectedConfiguration, value);
        }

        public RelayCommand OkCommand { get; }

        public RelayCommand CancelCommand { get; }

        public RelayCommand EditConfigurationsCommand { get; }

        public void SetSmartDimensionsTexts()
        {
            Title = Ac.Mui.Localization.GetString("smartDimensions", "smartDimensions");
            OnPropertyChanged(nameof(Title));
        }

        private void EditConfigurations()
        {
            _mainTreeViewModelProvider.Provide().ShowView();
            // The list is read again after the tree window's view returns, so that it follows the
            // repository as that window left it.
            LoadConfigurations(SelectedConfiguration);
        }

        private void LoadConfigurations(string selected)
        {
            // Configurations is replaced by a new list rather than changed in place, so the change
            // notification is what makes the view show it.
            Configurations = _configurationRepository.Get().Select(c => c.Name).ToList();
            OnPropertyChanged(nameof(Configurations));
            // A name that is no longer in the list falls back to the first: with names "A" and "B"
            // and the name "C" given, "A" is chosen; an empty list gives null.
            SelectedConfiguration = Configurations.Contains(selected) ? selected : Configurations.FirstOrDefault();
        }
    }
}
