/*
 * Binds a combo box of smart dimensions configurations to a settings object. Both the chosen
 * configuration and the use flag are read and written straight through to that object, so nothing
 * is kept here.
 */
using GarveDex.CommonControls.UI.DisplayModel;
using GarveDex.Repository.Configuration;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    /// <summary>
    /// Combo box of the smart dimensions configurations; the choice, and whether one is used, are kept in the settings.
    /// </summary>
    public class DisplayModelComboboxSmartDimensionsConfigurationsVm : ComboBoxVm<ConfigurationNameAndGuid>
    {
        private readonly IUseSmartDimensionsSettings _settings;

        /// <summary>
        /// Every property reads and writes through these settings, so they must be set before a
        /// view binds.
        /// </summary>
        public DisplayModelComboboxSmartDimensionsConfigurationsVm(IUseSmartDimensionsSettings settings)
        {
            _settings = settings;
        }

        public override ConfigurationNameAndGuid CurrentItem
        {
            get => _settings.SmartDimensionsConfiguration;
            set
            {
                // The setting is written before the change is raised, so bound views that re-read
                // CurrentItem see the new value.
                _settings.SmartDimensionsConfiguration = value;
                OnPropertyChanged(nameof(CurrentItem));
            }
        }

        public bool UseSmartDimensionCofiguration
        {
            get => _settings.UseSmartDimensionCofiguration;
            set
            {
                _settings.UseSmartDimensionCofiguration = value;
                OnPropertyChanged(nameof(UseSmartDimensionCofiguration));
            }
        }
    }
}
