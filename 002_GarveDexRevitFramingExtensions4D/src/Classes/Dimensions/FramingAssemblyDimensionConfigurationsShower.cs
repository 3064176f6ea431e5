using System.Collections.ObjectModel;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// Opens the smart dimensions configuration window of the framing assemblies.
    /// </summary>
    public class FramingAssemblyDimensionConfigurationsShower
    {
        /// <summary>
        /// Shows the window on the configuration of the given name; gives back the one chosen last (the given name
        /// when the window was cancelled) and the window's result.
        /// </summary>
        public bool? ShowDimensioningConfigWindow(bool isSelectionOnly, string currentConfigurationName, out string lastSelectedConfigurationName)
        {
            var viewModel = new DimensionConfigurationMainViewModel(currentConfigurationName);
            bool? result = ShowView(viewModel);
            lastSelectedConfigurationName = result == true ? viewModel.SelectedConfiguration?.Name : currentConfigurationName;
            return result;
        }

        /// <summary>
        /// As above, and gives back every configuration there is once the window is closed (null where none is left).
        /// </summary>
        public bool? ShowDimensioningConfigWindow(bool isSelectionOnly, string currentConfigurationName, out string lastSelectedConfigurationName,
            out ObservableCollection<MeasureConfigurationWrapper> configurationsWrappers)
        {
            var result = ShowDimensioningConfigWindow(isSelectionOnly, currentConfigurationName, out lastSelectedConfigurationName);
            SmartDimensionsInSmartAssembliesConfigurationRepository.LoadAvailableConfigurations(out var measureConfigurations);
            configurationsWrappers = measureConfigurations?.Count > 0
                ? new ObservableCollection<MeasureConfigurationWrapper>(measureConfigurations.Select(x => new MeasureConfigurationWrapper(x)))
                : null;
            return result;
        }

        /// <summary>
        /// The form the configuration windows' settings hold: a configuration name, or anything else for none.
        /// </summary>
        public bool? ShowDimensioningConfigWindow(bool isSelectionOnly, object configuration)
        {
            return ShowDimensioningConfigWindow(isSelectionOnly, configuration as string, out _);
        }

        private static bool? ShowView(DimensionConfigurationMainViewModel viewModel)
        {
            return new DimensionConfigurationMainView(viewModel).ShowDialog();
        }
    }
}
