/*
 * Base row model holding an item and two selection flags, "load" and "load from web", of which the
 * setters never leave both true. Either setter raises notifications for both flags, so a binding
 * on the other checkbox refreshes when one clears it.
 */
using System.ComponentModel;

namespace GarveDex.CommonControls.LoadFamilies
{
    public class SelectItemModel<T> : INotifyPropertyChanged
    {
        private T _item;
        private bool _isSelectedLoad;
        private bool _isSelectedWebLoad;

        /// <summary>
        /// Needed for serialization
        /// </summary>
        public SelectItemModel()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected to be loaded.
        /// </summary>
        /// <value><c>true</c> if this instance is selected to be loaded; otherwise, <c>false</c>.</value>
        public bool IsSelectedLoad
        {
            get => _isSelectedLoad;
            set
            {
                // Setting true clears the web flag; setting false leaves the web flag as it is, so
                // both can be false.
                if(value)
                {
                    _isSelectedLoad = value;
                    _isSelectedWebLoad = false;
                }
                else
                {
                    _isSelectedLoad = value;
                }
                OnPropertyChanged(nameof(IsSelectedLoad));
                OnPropertyChanged(nameof(IsSelectedWebLoad));
            }
        }
        public bool IsSelectedWebLoad
        {
            get => _isSelectedWebLoad;
            set
            {
                // Mirrors IsSelectedLoad: setting true clears the load flag.
                if (value)
                {
                    _isSelectedLoad = false;
                    _isSelectedWebLoad = value;
                }
                else
                {
                    _isSelectedWebLoad = value;
                }
                OnPropertyChanged(nameof(IsSelectedLoad));
                OnPropertyChanged(nameof(IsSelectedWebLoad));
            }
        }

        /// <summary>
        /// Item raises no change notification; code that changes it and needs the view updated must
        /// call OnPropertyChanged, as the browse command does.
        /// </summary>
        public T Item
        {
            get => _item;
            set => _item = value;
        }

        /// <summary>
        /// Xaml constructor
        /// </summary>
        public SelectItemModel( T item, bool isSelectedLoad, bool isSelectedWebLoad)
        {
            IsSelectedLoad = isSelectedLoad;
            // The web flag is assigned after the load flag, so passing both as true leaves only
            // IsSelectedWebLoad set.
            IsSelectedWebLoad = isSelectedWebLoad;
            Item = item;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
