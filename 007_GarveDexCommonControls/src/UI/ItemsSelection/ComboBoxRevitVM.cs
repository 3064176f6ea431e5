using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace GarveDex.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// The view model of a combo box of Revit items (types, views, templates): each item has a name, a group and the
    /// unique id that a setting stores; the selection follows the stored id.
    /// </summary>
    public class ComboBoxRevitVM : INotifyPropertyChanged
    {
        private ComboBoxRevitItem _selectedItem;

        public ComboBoxRevitVM()
        {
        }

        public ComboBoxRevitVM(string caption)
        {
            Caption = caption;
        }

        public string Caption { get; set; }

        public ObservableCollection<ComboBoxRevitItem> Items { get; } = new ObservableCollection<ComboBoxRevitItem>();

        public ComboBoxRevitItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedItem)));
            }
        }

        /// <summary>The items as (name, group, unique id), in the order given.</summary>
        public void SetItems(List<Tuple<string, string, string>> items)
        {
            Items.Clear();
            foreach (var item in items)
                Items.Add(new ComboBoxRevitItem { Name = item.Item1, Group = item.Item2, TypeUID = item.Item3 });
        }

        /// <summary>Selects the item of that unique id; none when no item has it.</summary>
        public void SetSelectedItem(string typeUid)
        {
            SelectedItem = Items.FirstOrDefault(x => x.TypeUID == typeUid);
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class ComboBoxRevitItem
    {
        public string Name { get; set; }

        public string Group { get; set; }

        public string TypeUID { get; set; }
    }
}
