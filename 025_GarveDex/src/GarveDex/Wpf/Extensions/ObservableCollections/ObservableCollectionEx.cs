using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace GarveDex.Wpf.Extensions.ObservableCollections
{
    /// <summary>
    /// The observable collection of the view models: adds many items with one notification, and can pass the
    /// property changes of its items to one handler.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        private PropertyChangedEventHandler _itemPropertyChanged;

        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// The collection's own property changes (Count, Item[]), open to anyone, as the callers add and remove handlers.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged
        {
            add => base.PropertyChanged += value;
            remove => base.PropertyChanged -= value;
        }

        /// <summary>
        /// From now on, a property change of any item, present or added later, is passed to the handler.
        /// </summary>
        public void SetPropertyChanged(PropertyChangedEventHandler handler)
        {
            foreach (T item in Items)
            {
                Unhook(item);
            }
            _itemPropertyChanged = handler;
            foreach (T item in Items)
            {
                Hook(item);
            }
        }

        /// <summary>Whether the tabs of the collection show their symbolic preview.</summary>
        public bool IsSymbolicPreviewVisible { get; set; } = true;

        /// <summary>Tells the views bound to the collection to read all of it again.</summary>
        public void TriggerCollectionChangedEvent()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void AddRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            foreach (T item in items)
            {
                Items.Add(item);
                Hook(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Hook(item);
        }

        protected override void SetItem(int index, T item)
        {
            Unhook(this[index]);
            base.SetItem(index, item);
            Hook(item);
        }

        protected override void RemoveItem(int index)
        {
            Unhook(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (T item in Items)
            {
                Unhook(item);
            }
            base.ClearItems();
        }

        private void Hook(T item)
        {
            if (_itemPropertyChanged != null && item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += _itemPropertyChanged;
            }
        }

        private void Unhook(T item)
        {
            if (_itemPropertyChanged != null && item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged -= _itemPropertyChanged;
            }
        }
    }
}
