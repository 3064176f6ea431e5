using System.Collections.ObjectModel;
using GarveDex.Common.Model;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.CommonControls.UI.DisplayModel
{
    /// <summary>
    /// View model of a combo box that offers the values of T as list items; the derived class fills the items and
    /// keeps the chosen value in its model.
    /// </summary>
    public abstract class ComboBoxVm<T> : BindableBase
    {
        private ObservableCollection<DisplayModel<T>> _availableItems = new();

        public ObservableCollection<DisplayModel<T>> AvailableItems
        {
            get => _availableItems;
            set => SetProperty(ref _availableItems, value);
        }

        public abstract T CurrentItem { get; set; }
    }
}
