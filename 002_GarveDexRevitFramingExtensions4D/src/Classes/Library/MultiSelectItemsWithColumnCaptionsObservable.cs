/*
 * Holds the rows of a selection list with captions for its select and display columns, and groups
 * the list's default view by each row's group name whenever Items is read and any row has one.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library
{
    public class MultiSelectItemsWithColumnCaptionsObservable<T> : BindableBase
    {
        public string SelectColumnCaption { get; set; }
        public string DisplayColumnCaption { get; set; }

        private ObservableCollection<MultiSelectItemModel<T>> _items = new ObservableCollection<MultiSelectItemModel<T>>();
        public ObservableCollection<MultiSelectItemModel<T>> Items
        {
            get
            {
                // A list whose rows all lack a group name is left ungrouped, and a null list is
                // returned as null.
                if (_items?.Any(x => !string.IsNullOrWhiteSpace(x.GroupName)) == true)
                {
                    var viewSource = CollectionViewSource.GetDefaultView(_items);
                    if (viewSource?.GroupDescriptions != null)
                    {
                        // Clearing first keeps one grouping on the shared view, since every read
                        // of Items would otherwise add another.
                        viewSource.GroupDescriptions.Clear();
                        viewSource.GroupDescriptions.Add(new PropertyGroupDescription(nameof(MultiSelectItemModel<string>.GroupName)));
                    }
                }

                return _items;
            }
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }
    }
}
