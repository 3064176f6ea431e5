using System.Collections.Generic;
using System.ComponentModel;

namespace GarveDex.Wpf.Extensions.ObservableCollections
{
    /// <summary>
    /// An observable collection that also tells of a property change of any item it holds (the sender is the item).
    /// </summary>
    public class ObservableCollectionWithItemChangeEvent<T> : ObservableCollectionEx<T>
    {
        public event PropertyChangedEventHandler ItemPropertyChanged;

        public ObservableCollectionWithItemChangeEvent()
        {
            SetPropertyChanged(OnItemPropertyChanged);
        }

        public ObservableCollectionWithItemChangeEvent(IEnumerable<T> collection) : base(collection)
        {
            SetPropertyChanged(OnItemPropertyChanged);
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(sender, e);
        }
    }
}
