/*
 * Holds the smart-dimension choices that are serialized to XML: the selected configuration and two
 * flags. It also carries XML-ignored UI members: a combobox view model and an edit command. The
 * edit command opens the configuration window, reloads the available items and selects the
 * configuration last chosen there when it differs from the current one.
 */
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using GarveDex.Common.Model;
using GarveDex.Repository.Configuration;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    public class SmartDimensionsSettings : IUseSmartDimensionsSettings
    {
        private bool _useSmartDimensionCofiguration;
        
        /// <summary>
        /// Starts as the localized "none" choice, so a fresh instance has a non-null selection.
        /// </summary>
        public ConfigurationNameAndGuid SmartDimensionsConfiguration { get; set; } =
            ConfigurationNameAndGuid.GetNone(Ac.Mui.Localization.GetString("cNone"));

        private DisplayModelComboboxSmartDimensionsConfigurationsVm _dimensionsComboboxVm;

        public SmartDimensionsSettings()
        {
            // UI members are created in the constructor because XmlIgnore keeps them out of
            // serialization, so they are never restored from it.
            DimensionsComboboxVm = new DisplayModelComboboxSmartDimensionsConfigurationsVm(this);
            EditCommand = new RelayCommand(ExecuteEditCommand);
        }

        [XmlIgnore]
        public DisplayModelComboboxSmartDimensionsConfigurationsVm DimensionsComboboxVm
        {
            get { return _dimensionsComboboxVm;
            }
            set
            {
                _dimensionsComboboxVm = value;
            }
        }

        [XmlIgnore]
        public RelayCommand EditCommand { get; private set; }

        public bool IncludePrecastConcreateToConreate { get; set; }

        public bool UseSmartDimensionCofiguration
        {
            get { return _useSmartDimensionCofiguration; }
            set { _useSmartDimensionCofiguration = value; }
        }

        /// <summary>
        /// Replaces the whole item collection rather than merging into it.
        /// </summary>
        public void SetAllTemplates(
            IEnumerable<DisplayModel<ConfigurationNameAndGuid>> smartDimensionsTemplates)
        {
            DimensionsComboboxVm.AvailableItems =
                new ObservableCollection<DisplayModel<ConfigurationNameAndGuid>>(smartDimensionsTemplates);
        }

        /// <summary>
        /// Reloads the list before the name lookup, so a configuration created in the window can be
        /// selected. For example, if the window closes on "B" while "A" is selected and "B" is
        /// listed, CurrentItem becomes B's value; an unknown name leaves the selection unchanged.
        /// </summary>
        private void ExecuteEditCommand(object obj)
        {
            var shower = new FramingAssemblyDimensionConfigurationsShower();
            shower.ShowDimensioningConfigWindow(false, SmartDimensionsConfiguration?.ConfigurationName,
                out string lastSelectedConfigurationName);

            SetAllTemplates(SmartAssembliesCache.GetAllDimensioningConfigsLightV2());

            if (SmartDimensionsConfiguration?.ConfigurationName != lastSelectedConfigurationName)
            {
                var found = DimensionsComboboxVm.AvailableItems.FirstOrDefault(x => x.Name == lastSelectedConfigurationName);
                if (found != null)
                {
                    DimensionsComboboxVm.CurrentItem = found.Value;
                }
            }
        }
    }
}
