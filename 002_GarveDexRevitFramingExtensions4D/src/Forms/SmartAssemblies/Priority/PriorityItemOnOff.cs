/*
 * Represents one entry of a priority list. It holds an item and a priority value passed to the
 * base class, plus an on/off switch, a selection flag, note and quantity flags, a suffix parameter
 * and a display name. Setters raise PropertyChanged, and some also announce the computed
 * properties that depend on them so bound views refresh those too. The computed flags treat Item
 * as a DimensionableItemType by its text name, and two of them fall back to true when that name
 * does not parse.
 */
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.BuiltinType;
using GarveDex.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    public class PriorityItemOnOff<T> : PriorityItem<T>, INotifyPropertyChanged
    {
        /// <summary>
        /// OnOff and IsSelected start false, while CreateNote and Quantity still start true from
        /// their initializers.
        /// </summary>
        public PriorityItemOnOff()
        {
        }

        public PriorityItemOnOff(int priority, T item, bool onOff)
            : base(priority, item)
        {
            _onOff = onOff;
        }

        bool _onOff;

        public bool OnOff
        {
            get
            {
                return _onOff;
            }
            // Notifications fire even when the value is unchanged; IsShortDimensionEnabled reads
            // OnOff directly, hence its notice.
            set
            {
                _onOff = value;
                OnPropertyChanged("OnOff");
                OnPropertyChanged("CreateDimensionWithSingleHostSideReference");
                OnPropertyChanged("IsShortDimensionEnabled");
            }
        }

        bool _isSelected;
        [XmlIgnore]
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged("IsSelected"); }
        }

        bool _createDimensionWithSingleHostSideReference;
        /// <summary>
        /// IsEnabled is excluded from XML and defaults to true; the field just above backs
        /// CreateDimensionWithSingleHostSideReference.
        /// </summary>
        [XmlIgnore]
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// Serialized as the standard xml:space attribute with the value preserve, which tells XML
        /// readers to keep whitespace in this element's content.
        /// </summary>
        [XmlAttribute(AttributeName="xml:space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        [XmlIgnore]
        public bool IsValidForParameters
        {
            get {
                try
                {
                    // The item is matched by its text name, so any T whose ToString names a
                    // DimensionableItemType is handled; a name that does not parse throws, and the
                    // catch returns true.
                    var type = (DimensionableItemType)Enum.Parse(typeof(DimensionableItemType), Item.ToString());
                    switch (type)
                    {
                        case DimensionableItemType.ROOMS:
                        case DimensionableItemType.DIM_OPENING:
                            return true;
                        case DimensionableItemType.SMART_DIMENSION_ITEM:
                        case DimensionableItemType.FIELDS:
                            return true;
                        default:
                            // For these types the result follows
                            // CreateDimensionWithSingleHostSideReference, which is why that setter
                            // also notifies this property.
                            if(DimensionableItemTypeUtils.IsOpeningOrClosedLoopHole(type))
                               return CreateDimensionWithSingleHostSideReference;
                            return false;
                    }
                }
                catch { }
                return true;
            }
        }

        [XmlIgnore]
        public bool IsTextNoteQuantityEnabled
        {
            get {
                try
                {
                    // Only SMART_DIMENSION_DIMENSION turns the quantity option off; any other or
                    // unparseable item leaves it on.
                    var type = (DimensionableItemType)Enum.Parse(typeof(DimensionableItemType), Item.ToString());
                    switch (type)
                    {
                        case DimensionableItemType.SMART_DIMENSION_DIMENSION:
                            return false;
                        default:
                            return true;
                    }
                }
                catch { }
                return true;
            }
           
        }

        /// <summary>
        /// Starts as CustomBuiltInParameters.INVALID, and GetCopy gives each copy its own Suffix.
        /// </summary>
        CustomBuiltinParameterItem suffix = new CustomBuiltinParameterItem(CustomBuiltInParameters.INVALID);
        public CustomBuiltinParameterItem Suffix { 
            get => suffix; 
            set => suffix = value; 
        }

        bool _createNote = true;
        public bool CreateNote
        {
            get { return _createNote; }
            set { _createNote = value; OnPropertyChanged("CreateNote"); }
        }

        bool _quantity = true;
        public bool Quantity
        {
            get { return _quantity; }
            set { _quantity = value; OnPropertyChanged("Quantity"); }
        }

        string _dimensionName;
        public string DimensionName
        {
            get
            {
                // The name is filled once from the localized text for Item and then cached, so
                // later reads ignore language changes. Only null triggers the fill, so an
                // explicitly set empty string stays empty.
                if (_dimensionName == null)
                {
                    _dimensionName = MultilangEnumerationConv.GetMultilanguageString(this.Item);
                }
                return _dimensionName;
            }
            set
            {
                _dimensionName = value;
            }
        }


        public bool CreateDimensionWithSingleHostSideReference
        {
            get => _createDimensionWithSingleHostSideReference;
            set
            {
                _createDimensionWithSingleHostSideReference = value;
                OnPropertyChanged("CreateDimensionWithSingleHostSideReference");
                OnPropertyChanged("IsValidForParameters");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public PriorityItemOnOff<T> GetCopy()
        {
            // Only Suffix gets its own copy, and the copy starts without the original's change
            // subscribers; all other members are copied as they are.
            var copy = (PriorityItemOnOff<T>)MemberwiseClone();
            copy.PropertyChanged = null;
            copy.Suffix = Suffix.GetCopy();
            return copy;
        }
        [XmlIgnore]
        public bool IsShortDimensionEnabled
        {
            get {
                bool enabled = true;
                // Applies only when T is DimensionableItemType; for any other item type the flag
                // stays true whatever OnOff is. TryParse ignores case and reads back the enum's
                // own ToString, and when OnOff is false the result is false.
                if (Item is DimensionableItemType)
                {
                    DimensionableItemType buildInEnumTypeItem;
                    Enum.TryParse(Item.ToString(), true, out buildInEnumTypeItem);
                    enabled = OnOff && DimensionableItemTypeUtils.IsShortDiemnsionEnabled(buildInEnumTypeItem);
                }
                return enabled;
            }
        }
    }
}
