using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GarveDex.Common.Model;
using GarveDex.CommonControls.UI.DisplayModel;
using GarveDex.Repository.Configuration;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// Combo box of the smart dimensions configurations of an assembly view; the choice is kept in
    /// the view's SmartDimensionsConfiguration.
    /// </summary>
    public class SmartDimensionsConfigurationComboboxVm : ComboBoxVm<ConfigurationNameAndGuid>
    {
        private readonly SmartDimensionsConfiguration _model;

        public SmartDimensionsConfigurationComboboxVm(SmartDimensionsConfiguration model)
        {
            _model = model;
        }

        /// <summary>
        /// Sets the choices; the kept configuration is taken as the choice of the same Guid.
        /// </summary>
        public void Init(IEnumerable<DisplayModel<ConfigurationNameAndGuid>> availableItems)
        {
            AvailableItems = new ObservableCollection<DisplayModel<ConfigurationNameAndGuid>>(availableItems ?? Enumerable.Empty<DisplayModel<ConfigurationNameAndGuid>>());
            var chosen = AvailableItems.FirstOrDefault(x => x.Value?.GUID == _model.Configuration?.GUID);
            if (chosen != null)
            {
                _model.Configuration = chosen.Value;
            }
        }

        public override ConfigurationNameAndGuid CurrentItem
        {
            get => _model.Configuration;
            set
            {
                _model.Configuration = value;
                OnPropertyChanged(nameof(CurrentItem));
            }
        }
    }
}
