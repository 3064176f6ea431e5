using System.Collections.ObjectModel;
using System.Linq;
using GarveDex.Common.Model;
using GarveDex.Repository.Configuration;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// View model of the smart dimensions configuration window: the configurations there are, the one chosen, and
    /// OK / Cancel, which close the window with their result.
    /// </summary>
    public class DimensionConfigurationMainViewModel : ViewModelBase
    {
        private readonly string _currentConfigurationName;
        private ObservableCollection<DisplayModel<ConfigurationNameAndGuid>> _configurations = new();
        private DisplayModel<ConfigurationNameAndGuid> _selectedConfiguration;

        public DimensionConfigurationMainViewModel(string currentConfigurationName)
        {
            _currentConfigurationName = currentConfigurationName;
            OkCommand = new RelayCommand(_ => CloseView(true));
            CancelCommand = new RelayCommand(_ => CloseView(false));
        }

        public RelayCommand OkCommand { get; }

        public RelayCommand CancelCommand { get; }

        public ObservableCollection<DisplayModel<ConfigurationNameAndGuid>> Configurations
        {
            get => _configurations;
            set => SetProperty(ref _configurations, value);
        }

        public DisplayModel<ConfigurationNameAndGuid> SelectedConfiguration
        {
            get => _selectedConfiguration;
            set => SetProperty(ref _selectedConfiguration, value);
        }

        /// <summary>
        /// Reads the configurations and chooses the one of the current name, else the first.
        /// </summary>
        public void Load()
        {
            Configurations = new ObservableCollection<DisplayModel<ConfigurationNameAndGuid>>(SmartAssembliesCache.GetAllDimensioningConfigsLightV2());
            SelectedConfiguration = Configurations.FirstOrDefault(x => x.Name == _currentConfigurationName) ?? Configurations.FirstOrDefault();
        }
    }
}
