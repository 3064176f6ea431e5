using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Wpf.Extensions.Model
{
    /// <summary>
    /// An item of a list the user ticks: the item and whether it is selected.
    /// </summary>
    public class SelectItemModel<T> : BindableBase
    {
        private bool _isSelected;

        public SelectItemModel(T item, bool isSelected)
        {
            Item = item;
            _isSelected = isSelected;
        }

        public T Item { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }
}
