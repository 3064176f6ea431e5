using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The window of the settings that all dimensions of a configuration share; OK / Cancel close it with their
    /// result.
    /// </summary>
    public class ConfigurationSettingsMainViewModel : ViewModelBase
    {
        public ConfigurationSettingsMainViewModel(MeasureConfigurationSettings settings)
        {
            Settings = settings;
            OkCommand = new RelayCommand(_ => CloseView(true));
            CancelCommand = new RelayCommand(_ => CloseView(false));
        }

        public MeasureConfigurationSettings Settings { get; }

        public RelayCommand OkCommand { get; }

        public RelayCommand CancelCommand { get; }
    }
}
