/*
 * Keeps an ordered list of dimensionable item types for smart assemblies, each of which can be
 * switched on or off, together with mark, note-positioning and text-note settings. It exposes them
 * to a WPF view through property-change notifications and move up/down commands. Every read of
 * Priority first adjusts the stored list in place, removing four item types and inserting two
 * newer ones when they are absent. The move commands swap the selected entry with its neighbour
 * and then reassign Priority so that bindings refresh. GetCopy produces an independent copy for
 * editing. The smart-dimension entry's OnOff can be forwarded to a callback and kept in step with
 * a configuration object.
 */
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure;
using GarveDex.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;
using GarveDex.Revit.FramingExtensions4D.Classes.Entity;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.GeneralSettings;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using GarveDex.Revit.FramingExtensions4D.Template;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.EventsHandlers;
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    public class DimensionableItemPrioritys : TextNoteGeneralSettingsBase, INotifyPropertyChanged
    {
        DimensionTypeConfigItem _dimensionTextNoteType = new DimensionTypeConfigItem();
        /// <summary>
        /// Receives the new OnOff value of the SMART_DIMENSION_DIMENSION entry, but only after
        /// WireSmartDimensionOnOffChanged has subscribed to that entry.
        /// </summary>
        [XmlIgnore]
        public Action<bool> SmartDimensionItemOnOffChangeCallback;

        public DimensionTypeConfigItem DimensionTextNoteType { get => _dimensionTextNoteType; set => _dimensionTextNoteType = value; }
        /// <summary>
        /// The command is created on first read, and its lambdas capture this instance, which is
        /// why GetCopy clears the backing field.
        /// </summary>
        [XmlIgnore]
        public ICommand MoveDown
        {
            get
            {
                if (_moveDown == null)
                {
                    _moveDown = new RelayCommandWithRS(
                    param => this.MoveItemDown(),
                    param => this.IsAnySelectedForMoveDown(null)
                        );
                }

                return _moveDown;
            }

            set
            {
                _moveDown = value;
            }
        }

        ICommand _moveDown;
        ICommand _moveUp;
        /// <summary>
        /// The same lazy pattern as MoveDown; it can execute only while the selected entry is not
        /// the first one.
        /// </summary>
        [XmlIgnore]
        public ICommand MoveUp
        {
            get
            {
                if (_moveUp == null)
                {
                    _moveUp = new RelayCommandWithRS(
                    param => this.MoveItemUp(),
                    param => this.IsAnySelectedForMoveUp(null)
                        );
                }

                return _moveUp;
            }

            set
            {
                _moveUp = value;
            }
        }

        /// <summary>
        /// The argument is not read. The result is true when an entry is selected and it is not the
        /// last one; Find takes the first selected entry, so only that one counts. Any exception
        /// yields false.
        /// </summary>
        public bool IsAnySelectedForMoveDown(object command)
        {
            try
            {
                var selectedItem = Priority.Find(x => x.IsSelected);
                if (selectedItem != null)
                    return Priority.IndexOf(selectedItem) < Priority.Count - 1;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Mirror of IsAnySelectedForMoveDown: true when the first selected entry is not at index
        /// 0.
        /// </summary>
        public bool IsAnySelectedForMoveUp(object command)
        {
            try
            {
                var selectedItem = Priority.Find(x => x.IsSelected);
                if (selectedItem != null)
                    return Priority.IndexOf(selectedItem) != 0;
            }
            catch { }
            return false;
        }

        void MoveItemDown()
        {
            try
            {
                var selectedItem = Priority.Find(x => x.IsSelected);
                if (selectedItem != null)
                {
                    var oldIndex = Priority.IndexOf(selectedItem);
                    // The left index is taken before the increment, so the next entry is copied
                    // into the old slot. For example, with the selection at 2, priority[2] =
                    // priority[3] and then priority[3] = selected, which swaps the two.
                    this.priority[oldIndex++] = this.priority[oldIndex];
                    this.priority[oldIndex] = selectedItem;
                    // Setting null and then a new list raises PropertyChanged twice and hands
                    // bindings a new reference, so they re-read the order; the entries stay the
                    // same objects.
                    var newList = new List<PriorityItemOnOff<DimensionableItemType>>(Priority);
                    Priority = null;
                    Priority = newList;
                }
            }
            catch { }

        }

        void MoveItemUp()
        {
            try
            {
                var selectedItem = Priority.Find(x => x.IsSelected);
                if (selectedItem != null)
                {
                    var oldIndex = Priority.IndexOf(selectedItem);
                    // Same evaluation order as in MoveItemDown: with the selection at 2,
                    // priority[2] = priority[1] and then priority[1] = selected.
                    this.priority[oldIndex--] = this.priority[oldIndex];
                    this.priority[oldIndex] = selectedItem;
                    var newList = new List<PriorityItemOnOff<DimensionableItemType>>(Priority);
                    Priority = null;
                    Priority = newList;
                }
            }
            catch { }
        }
        DimensionMarks.DimensionMarksVm markComments = new DimensionMarks.DimensionMarksVm();
        /// <summary>
        /// Assigning a marks object also synchronizes its selected entries with the available ones,
        /// and GetCopy goes through this setter.
        /// </summary>
        public DimensionMarks.DimensionMarksVm MarkComments { get => markComments; 
            set {
                markComments = value;
                markComments.SynchronizeSelectedWithAvailabale();
            } 
        }

        /// <summary>
        /// Returns a new list in reverse order, so the last entry of Priority comes first; the
        /// getter's adjustment runs before the reversal.
        /// </summary>
        public List<PriorityItemOnOff<DimensionableItemType>> GetPriority()
        {
            return this.Priority.Reverse<PriorityItemOnOff<DimensionableItemType>>().ToList<PriorityItemOnOff<DimensionableItemType>>();
        }

        List<PriorityItemOnOff<DimensionableItemType>> priority = new List<PriorityItemOnOff<DimensionableItemType>>();
        /// <summary>
        /// Every read runs AddRemovePriorities on the backing list, so even a binding's read can
        /// change its contents; the setter stores the given reference as is and notifies.
        /// </summary>
        public List<PriorityItemOnOff<DimensionableItemType>> Priority
        {
            get
            {
                AddRemovePriorities(priority);
                return priority;
            }
            set
            {
                priority = value;
                OnPropertyChanged("Priority");
            }
        }

        /// <summary>
        /// Works in place. A null or empty list is left untouched, so the inserts below happen only
        /// for lists that already have entries.
        /// </summary>
        public static void AddRemovePriorities(List<PriorityItemOnOff<DimensionableItemType>> priority)
        {
            try
            {
                if (priority != null && priority.Count > 0)
                {
                    // Every entry of these four types is removed, duplicates included.
                    priority.RemoveAll(x => x.Item == DimensionableItemType.ROOMS);
                    priority.RemoveAll(x => (int)x.Item == (int)DimensionableItemType.LEVELS);
                    priority.RemoveAll(x => (int)x.Item == (int)DimensionableItemType.FIELDS);
                    priority.RemoveAll(x => (int)x.Item == (int)DimensionableItemType.DIM_OPENING);


                    // добавить пункты в приоритет, если их нет и дефолтное значение этого пункта = true,
                    // потому что некоторые пункты добавлены в версиях выше
                    if (!priority.Any(x => (int)x.Item == (int)DimensionableItemType.CUSTOM_NOTE))
                    {
                        try
                        {
                            // If SMART_DIMENSION_ITEM is absent, FindIndex gives -1, Insert throws
                            // and the catch skips the insert, so CUSTOM_NOTE is added only
                            // directly before that entry.
                            int index = priority.FindIndex(x => x.Item == DimensionableItemType.SMART_DIMENSION_ITEM);
                            priority.Insert(index, new PriorityItemOnOff<DimensionableItemType>(13, DimensionableItemType.CUSTOM_NOTE, true));
                        }
                        catch { }
                    }
                    if (!priority.Any(x => (int)x.Item == (int)DimensionableItemType.SMART_DIMENSION_DIMENSION))
                    {
                        try
                        {
                            // The new entry goes just before DIM_FORM, or just after it at index 1
                            // when DIM_FORM is first; a missing DIM_FORM gives -1, and the catch
                            // skips the insert.
                            var index = priority.FindIndex(x => x.Item == DimensionableItemType.DIM_FORM);
                            if (index == 0)
                                index = 1;
                            priority.Insert(index, new PriorityItemOnOff<DimensionableItemType>(13, DimensionableItemType.SMART_DIMENSION_DIMENSION, true) { Quantity = false, DimensionName = "" });
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        private JoinDimensionsInCorners _notePositioningSettings = new JoinDimensionsInCorners();
        public JoinDimensionsInCorners NotePositioningSettings { 
            get => _notePositioningSettings; 
            set => _notePositioningSettings = value; 
        }

        /// <summary>
        /// The list stays empty, so the getter's adjustment adds nothing until entries are
        /// assigned.
        /// </summary>
        public DimensionableItemPrioritys()
        {

        }
        /// <summary>
        /// Fills the list with the adjusted defaults, whatever the argument's value.
        /// </summary>
        public DimensionableItemPrioritys(bool initDefault)
        {
            priority = InitDefautPriority();
        }
        /// <summary>
        /// Thirteen entries are built and then adjusted. DIM_OPENING, FIELDS, ROOMS and LEVELS are
        /// removed, leaving CLOSED_LOOP, TEXT_NOTES, DIM_FORM, DIM_CLOSED_LOOP, GRIDS,
        /// SMART_DIMENSION_DIMENSION, DESIGN_MODEL_ELEMENTS, CUSTOM_NOTE and SMART_DIMENSION_ITEM,
        /// all on; both inserts are skipped.
        /// </summary>
        public static List<PriorityItemOnOff<DimensionableItemType>> InitDefautPriority()
        {
            var on = true;
            // The SMART_DIMENSION_ITEM entry gets an empty DimensionName, which keeps its name
            // blank instead of the localized default.
            var list = new List<PriorityItemOnOff<DimensionableItemType>>
            {
                new PriorityItemOnOff<DimensionableItemType>(3, DimensionableItemType.DIM_OPENING, on),
                new PriorityItemOnOff<DimensionableItemType>(3, DimensionableItemType.CLOSED_LOOP, on),
                new PriorityItemOnOff<DimensionableItemType>(4, DimensionableItemType.TEXT_NOTES, on),
                new PriorityItemOnOff<DimensionableItemType>(6, DimensionableItemType.DIM_FORM, on),
                new PriorityItemOnOff<DimensionableItemType>(7, DimensionableItemType.DIM_CLOSED_LOOP, on),

                 new PriorityItemOnOff<DimensionableItemType>(9, DimensionableItemType.GRIDS, on),
                 new PriorityItemOnOff<DimensionableItemType>(10, DimensionableItemType.SMART_DIMENSION_DIMENSION, on),
                 new PriorityItemOnOff<DimensionableItemType>(11, DimensionableItemType.FIELDS, on),
                 new PriorityItemOnOff<DimensionableItemType>(12, DimensionableItemType.ROOMS, on),
                 new PriorityItemOnOff<DimensionableItemType>(13, DimensionableItemType.DESIGN_MODEL_ELEMENTS, on),
                 new PriorityItemOnOff<DimensionableItemType>(14, DimensionableItemType.LEVELS, on),
                 new PriorityItemOnOff<DimensionableItemType>(15, DimensionableItemType.CUSTOM_NOTE, on),
                 new PriorityItemOnOff<DimensionableItemType>(16, DimensionableItemType.SMART_DIMENSION_ITEM, on) { Quantity = false, DimensionName = ""}
            };
            AddRemovePriorities(list);
            return list;
        }




        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            // Copying the event to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// MemberwiseClone shares every field with this instance, and the steps below replace what
        /// must not be shared. The commands are cleared because their lambdas capture the original,
        /// and the events are cleared so the original's listeners are not notified. The callback
        /// delegate is carried over unchanged.
        /// </summary>
        public DimensionableItemPrioritys GetCopy()
        {
            var copy = (DimensionableItemPrioritys)MemberwiseClone();
            copy._moveDown = null;
            copy._moveUp = null;
            copy.PropertyChanged = null;
            // Reading this.Priority adjusts the original's list before its entries are copied. The
            // copied entries have no subscribers, so WireSmartDimensionOnOffChanged must be called
            // on the copy before its callback can fire.
            copy.Priority = GetPrioritiesCopy(this.Priority);
            copy.MarkComments = MarkComments.GetCopy();
            copy.NotePositioningSettings = NotePositioningSettings.GetCopy();

            return copy;
        }

        /// <summary>
        /// Keeps the order and copies each entry with its own GetCopy.
        /// </summary>
        public List<PriorityItemOnOff<DimensionableItemType>> GetPrioritiesCopy(List<PriorityItemOnOff<DimensionableItemType>> original)
        {
            List<PriorityItemOnOff<DimensionableItemType>> copy = new List<PriorityItemOnOff<DimensionableItemType>>();
            foreach (var item in original)
            {
                copy.Add(item.GetCopy());
            }
            return copy;
        }

        /// <summary>
        /// The handler is built by MakeWeakSpecial, which is also given the action that removes it.
        /// Each call adds another subscription, and only the entry present at call time is wired.
        /// </summary>
        public void WireSmartDimensionOnOffChanged()
        {
            try
            {
                var smartDimensionsItem = Priority.FirstOrDefault(x => (int)x.Item == (int)DimensionableItemType.SMART_DIMENSION_DIMENSION);
                if (smartDimensionsItem != null)
                {
                    smartDimensionsItem.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(
                       SmartDimensionsItemOnPropertyChanged,
                       h => smartDimensionsItem.PropertyChanged -= h);
                }
            }
            catch { }
        }

        /// <summary>
        /// Only OnOff changes are forwarded, with the new value. Other names are ignored, and a
        /// sender of another type fails the cast, with the error swallowed.
        /// </summary>
        void SmartDimensionsItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e?.PropertyName == "OnOff")
                {
                    SmartDimensionItemOnOffChangeCallback?.Invoke((sender as PriorityItemOnOff<DimensionableItemType>).OnOff);
                }
            }
            catch { }
        }

        /// <summary>
        /// OnOff is written only when it differs, so an unchanged value raises no notifications; a
        /// change goes through the OnOff setter and so reaches the wired callback.
        /// </summary>
        public void UseSmartDimensionsConfigurationChanged(DisplayModelComboboxSmartDimensionsConfigurationsVm smartDimensions)
        {
            try
            {
                if (smartDimensions != null)
                {
                    var smartDimensionsItem = Priority.FirstOrDefault(x => (int)x.Item == (int)DimensionableItemType.SMART_DIMENSION_DIMENSION);
                    if (smartDimensionsItem != null && smartDimensionsItem.OnOff != smartDimensions.UseSmartDimensionCofiguration)
                    {
                        smartDimensionsItem.OnOff = smartDimensions.UseSmartDimensionCofiguration;
                    }
                }
            }
            catch { }
        }
    }
}
