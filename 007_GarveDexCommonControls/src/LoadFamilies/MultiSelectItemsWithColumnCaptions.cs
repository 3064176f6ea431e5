/*
 * Holds the caption text for the name, load and load-from-web columns together with the row list.
 * Only replacing the whole Items list raises a change notification; changes to the captions or to
 * the list's contents do not.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.CommonControls.LoadFamilies
{
    public class MultiSelectItemsWithColumnCaptions<T> : BindableBase
    {

        public string SelectColumnCaption { get; set; }

        public string SelectWebColumnCaption { get; set; }

        public string DisplayColumnCaption { get; set; }

        public List<MultiSelectItemModel<T>> Items
        {
            get => _items;
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        private List<MultiSelectItemModel<T>> _items = new List<MultiSelectItemModel<T>>();

        public event PropertyChangedEventHandler PropertyChanged;

    }
}
