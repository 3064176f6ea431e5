/*
 * View-model classes for a multi-select library dialog. MultiSelectModelBase holds the fixed item
 * list with column captions and OK/Cancel commands. MultiSelcectModel adds an editable list of
 * custom entries, an overwrite-parameters flag and a save command that writes both through
 * LoadFramingTypesFromLibraryModel. CustomItems keeps its delete command in step with the current
 * selection. The item list sets up grouping in its default collection view whenever any item has a
 * group name.
 */
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library
{
    public class MultiSelcectModelWithImage<T> : MultiSelcectModel<T>
    {
        public string Image { get; set; }
    }


    public class MultiSelcectModel<T> : MultiSelectModelBase<T>
    {
        public MultiSelcectModel()
        {
            SaveCommand = new RelayCommand(PersistItems);
        }
        public CustomItems CustomItems { get; set; } = new CustomItems();

        public RelayCommand LoadAdditionalTypesCommand { get; set; }
        public RelayCommand NewFamiliesHelpCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public Visibility ButtonNotesVisibility { get; set; }
        public bool OverwriteParameters { get; set; }

        private void PersistItems(object a)
        {
            // Clearing the selection also runs the setter's can-execute refresh, which leaves the
            // delete command disabled after a save.
            CustomItems.SelectedItem = null;
            // Snapshots the custom entries into a new list, including any still-blank entries
            // added by NewCommand.
            var persiter = new LoadFramingTypesFromLibraryModel(CustomItems.Items.ToList(), OverwriteParameters);
            persiter.Persist();
        }
    }

    public class MultiSelectModelBase<T>
    {
        public RelayCommand OkCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public MultiSelectItemsWithColumnCaptions<T> Items { get; set; } = new MultiSelectItemsWithColumnCaptions<T>();
    }

    public class CustomItems : BindableBase
    {
        public string DisplayColumnCaption { get; set; } = Localization.GetString("globalCaptionCompanyCatalogName");
        public ObservableCollectionEx<MultiSelectItemWithBrowseCommandModel> Items { get; set; } = new ObservableCollectionEx<MultiSelectItemWithBrowseCommandModel>();

        public CustomItems()
        {
            NewCommand = new RelayCommand(AddSelectItem);
            // Delete is allowed only with a selection and at least two entries, so the command
            // cannot empty the list; with one entry it stays disabled.
            DeleteCommand = new RelayCommand(RemoveSelectItem, x => SelectedItem != null && Items.Count > 1);
        }


        private MultiSelectItemWithBrowseCommandModel _selectedItem;
        public MultiSelectItemWithBrowseCommandModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                SetProperty(ref _selectedItem, value);
                // Raised on every assignment so a bound delete button enables or disables as the
                // selection changes.
                DeleteCommand.OnCanExecuteChanged();
            }
        }

        public RelayCommand NewCommand { get; set; }
        public RelayCommand DeleteCommand { get; set; }

        private void AddSelectItem(object a)
        {
            // New entries start with an empty path and display name; the entry's browse command
            // fills the path.
            MultiSelectItemWithBrowseCommandModel newItem = new MultiSelectItemWithBrowseCommandModel()
            {
                Item = "", DisplayName = "", DisplayColumnCaption = Localization.GetString("globalCaptionCompanyCatalogName"), SelectColumnCaption = Localization.GetString("buttonBrowse")
            };

            Items.Add(newItem);
        }

        private void RemoveSelectItem(object a)
        {
            // Repeats the can-execute check because the command may be invoked without it;
            // clearing the selection afterwards disables delete again.
            if (Items.Count > 1)
            {
                Items.Remove(SelectedItem);
                SelectedItem = null;
            }
        }
    }

    public class MultiSelectItemsWithColumnCaptions<T> : BindableBase
    {
        public string SelectColumnCaption { get; set; }
        public string DisplayColumnCaption { get; set; }

        private List<MultiSelectItemModel<T>> _items = new List<MultiSelectItemModel<T>>();
        public List<MultiSelectItemModel<T>> Items
        {
            get
            {
                // Grouping is set up only when at least one item has a non-blank GroupName.
                // Existing group descriptions are cleared first, so repeated reads of this getter
                // do not stack duplicate groupings.
                if (_items?.Any(x => !string.IsNullOrWhiteSpace(x.GroupName)) == true)
                {
                    var viewSource = CollectionViewSource.GetDefaultView(_items);
                    if (viewSource?.GroupDescriptions != null)
                    {
                        viewSource.GroupDescriptions.Clear();
                        viewSource.GroupDescriptions.Add(new PropertyGroupDescription(nameof(MultiSelectItemModel<string>.GroupName)));
                    }
                }

                return _items;
            }
            set
            {
                // Only replacing the whole list raises a change notification; adding to the
                // returned List does not.
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }
    }
}
