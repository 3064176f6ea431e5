/*
 * Backs a two-list picker: items move between AvailableItems and SelectedItems, and can be
 * reordered inside SelectedItems, through four commands created on first access. An item in
 * AvailableItems is picked through IsSelected, and an item in SelectedItems through
 * IsSelectedSelected. Each action and each can-execute check acts on the first flagged item only,
 * even when several are flagged. SelectedItems is the list that goes to XML, while AvailableItems
 * and the commands are XmlIgnore. Every action and check swallows exceptions, so a failure raises
 * nothing and a check then reports false.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Xml.Serialization;

using GarveDex.CommonControls.Interfaces.Dimensions;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.Collections;

namespace GarveDex.WorkshopDrawings.Features.TextNoteFormula
{
    public class DimensionMarksBase<T> : INotifyPropertyChanged where T : INotifyPropertyChanged, ISelectableItemBetweenAvailableAndSelected
    {
        /// <summary>
        /// Starts empty; the move methods replace this instance with a rebuilt copy after each swap
        /// instead of keeping it.
        /// </summary>
        private TrulyObservableCollection<T> _selectedItems = new();

        /// <summary>
        /// Starts empty and nothing in this class seeds it, so the owner has to assign or fill the
        /// available items.
        /// </summary>
        [XmlIgnore]
        private TrulyObservableCollection<T> _availableItems = [];

        /// <summary>
        /// The four command fields are created on the first read of their property and then cached;
        /// a property setter can replace them.
        /// </summary>
        private ICommand _MoveDown;

        private ICommand _MoveUp;

        private ICommand _Add;

        private ICommand _Remove;

        public DimensionMarksBase()
        {
        }

        public DimensionMarksBase(bool initWithOneItemSelected)
        {
        }

        /// <summary>
        /// Only assigning a whole new collection raises PropertyChanged here; Add and Remove change
        /// the collection without going through this setter.
        /// </summary>
        [XmlIgnore]
        public TrulyObservableCollection<T> AvailableItems
        {
            get { return this._availableItems; }
            set
            {
                this._availableItems = value;
                this.OnPropertyChanged(nameof(this.AvailableItems));
            }
        }

        /// <summary>
        /// The setter raises PropertyChanged for any value, null included; MoveItemDown and
        /// MoveItemUp assign null and then a new list, so bindings see two changes.
        /// </summary>
        public TrulyObservableCollection<T> SelectedItems
        {
            get { return this._selectedItems; }
            set
            {
                this._selectedItems = value;
                this.OnPropertyChanged(nameof(this.SelectedItems));
            }
        }

        /// <summary>
        /// Runs MoveItemDown; it is enabled only while the first flagged selected item has an item
        /// after it.
        /// </summary>
        [XmlIgnore]
        public ICommand MoveDown
        {
            get
            {
                if (this._MoveDown == null)
                    this._MoveDown = new RelayCommandWithRS(param => this.MoveItemDown(), param => this.IsAnySelectedForMoveDown(null));
                return this._MoveDown;
            }
            set { this._MoveDown = value; }
        }

        /// <summary>
        /// Runs MoveItemUp; it is enabled only while the first flagged selected item is not at
        /// index 0.
        /// </summary>
        [XmlIgnore]
        public ICommand MoveUp
        {
            get
            {
                if (this._MoveUp == null)
                    this._MoveUp = new RelayCommandWithRS(param => this.MoveItemUp(), param => this.IsAnySelectedForMoveUp(null));
                return this._MoveUp;
            }
            set { this._MoveUp = value; }
        }

        /// <summary>
        /// Runs AddItemToSelected; it is enabled while any available item has IsSelected set.
        /// </summary>
        [XmlIgnore]
        public ICommand Add
        {
            get
            {
                if (this._Add == null)
                    this._Add = new RelayCommandWithRS(param => this.AddItemToSelected(), param => this.IsAnySelectedInAvailable(null));
                return this._Add;
            }
            set { this._Add = value; }
        }

        /// <summary>
        /// Runs RemoveItemFromSelected; it is enabled while any selected item has
        /// IsSelectedSelected set.
        /// </summary>
        [XmlIgnore]
        public ICommand Remove
        {
            get
            {
                if (this._Remove == null)
                    this._Remove = new RelayCommandWithRS(param => this.RemoveItemFromSelected(), param => this.IsAnySelectedInSelected(null));
                return this._Remove;
            }
            set { this._Remove = value; }
        }

        /// <summary>
        /// With three selected items, a flagged item at index 0 or 1 gives true and one at index 2
        /// gives false. A null list makes FirstOrDefault throw, and the catch turns that into
        /// false.
        /// </summary>
        private bool IsAnySelectedForMoveDown(object command)
        {
            try
            {
                var item = this.SelectedItems.FirstOrDefault(x => x.IsSelectedSelected);
                if (item != null)
                    return this.SelectedItems.IndexOf(item) < this.SelectedItems.Count - 1;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// With three selected items, a flagged item at index 1 or 2 gives true and one at index 0
        /// gives false. No flagged item or a null list gives false.
        /// </summary>
        private bool IsAnySelectedForMoveUp(object command)
        {
            try
            {
                var item = this.SelectedItems.FirstOrDefault(x => x.IsSelectedSelected);
                if (item != null)
                    return this.SelectedItems.IndexOf(item) != 0;
            }
            catch
            {
            }

            return false;
        }

        private bool IsAnySelectedInAvailable(object command)
        {
            try
            {
                return this.AvailableItems.Any(x => x.IsSelected);
            }
            catch
            {
            }

            return false;
        }

        private bool IsAnySelectedInSelected(object command)
        {
            try
            {
                return this.SelectedItems.Any(x => x.IsSelectedSelected);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Moves the first IsSelected item from AvailableItems to the end of SelectedItems. It is
        /// added before it is removed, so the item is never missing from both lists.
        /// </summary>
        private void AddItemToSelected()
        {
            try
            {
                var item = this.AvailableItems.FirstOrDefault(x => x.IsSelected);
                if (item != null)
                {
                    this.SelectedItems.Add(item);
                    this.AvailableItems.Remove(item);
                    // Cleared so the item is not already flagged if it later goes back to
                    // AvailableItems.
                    item.IsSelected = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves the first IsSelectedSelected item to the end of AvailableItems; its
        /// IsSelectedSelected flag stays set.
        /// </summary>
        private void RemoveItemFromSelected()
        {
            try
            {
                var item = this.SelectedItems.FirstOrDefault(x => x.IsSelectedSelected);
                if (item != null)
                {
                    this.SelectedItems.Remove(item);
                    this.AvailableItems.Add(item);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Swaps the first flagged item with the next one. For example, with [A, B, C] and B
        /// flagged, originalIndex is 1 and newIndex is 2, giving [A, C, B]. If the item is last,
        /// newIndex equals Count and the read at SelectedItems[newIndex] throws before anything is
        /// written, so the list stays as it was.
        /// </summary>
        private void MoveItemDown()
        {
            try
            {
                var item = this.SelectedItems.FirstOrDefault(x => x.IsSelectedSelected);
                if (item != null)
                {
                    int originalIndex, itemIndex, oldIndex = this.SelectedItems.IndexOf(item);
                    // originalIndex and itemIndex both keep the original index; oldIndex and newIndex become the
                    // target.
                    int newIndex = (oldIndex = (originalIndex = oldIndex) + 1);
                    var movedItem = this.SelectedItems[itemIndex = originalIndex];
                    this.SelectedItems[itemIndex] = this.SelectedItems[newIndex];

                    this.SelectedItems[newIndex] = movedItem;

                    // The reordered items are copied into a fresh collection and assigned after
                    // null, so SelectedItems ends up as a new instance.
                    var newSelected = new TrulyObservableCollection<T>();
                    foreach (var i in this.SelectedItems)
                        newSelected.Add(i);
                    this.SelectedItems = null;
                    this.SelectedItems = newSelected;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirror of MoveItemDown: with [A, B, C] and B flagged, newIndex is 0, giving [B, A, C].
        /// At index 0, newIndex is -1 and the indexer throws before any write, so the list stays as
        /// it was.
        /// </summary>
        private void MoveItemUp()
        {
            try
            {
                var item = this.SelectedItems.FirstOrDefault(x => x.IsSelectedSelected);
                if (item != null)
                {
                    int originalIndex, itemIndex, oldIndex = this.SelectedItems.IndexOf(item);
                    int newIndex = (oldIndex = (originalIndex = oldIndex) - 1);
                    var movedItem = this.SelectedItems[itemIndex = originalIndex];
                    this.SelectedItems[itemIndex] = this.SelectedItems[newIndex];

                    this.SelectedItems[newIndex] = movedItem;

                    var newSelected = new TrulyObservableCollection<T>();
                    foreach (var i in this.SelectedItems)
                        newSelected.Add(i);

                    this.SelectedItems = null;
                    this.SelectedItems = newSelected;
                }
            }
            catch
            {
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave the code invoking null.
            var handler = this.PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
