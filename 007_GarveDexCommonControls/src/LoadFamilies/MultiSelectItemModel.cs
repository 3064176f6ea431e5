/*
 * Row model for the catalog list that adds a display name, a bucket id and two read-only flags to
 * the selection pair, each raising a change notification when set. Only the base Item and the
 * selection flags go to XML, since all four added properties are XmlIgnore.
 */
using System.Xml.Serialization;

namespace GarveDex.CommonControls.LoadFamilies
{
    [XmlType(Namespace = "")] // in no namespace wherever it is written: the framing tool's row of the same name derives from it
    public class MultiSelectItemModel<T>:SelectItemModel<T>
    {
        private string _displayName;
        private string _bucketId;
        private bool _isLoadReadOnly;
        private bool _isLoadFromWebReadOnly;

        /// <summary>
        /// Needed for serialization
        /// </summary>
        public MultiSelectItemModel()
        {
        }
        /// <summary>
        /// Bucket id to get mapping from 
        /// </summary>
        [XmlIgnore]
        public virtual string BucketId
        {
            get => _bucketId;
            set
            {
                _bucketId = value;
                OnPropertyChanged(nameof(BucketId));
            }
        }
        [XmlIgnore]
        public virtual string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }
        [XmlIgnore]
        public bool IsLoadReadOnly
        {
            get => _isLoadReadOnly;
            set
            {
                _isLoadReadOnly = value;
                OnPropertyChanged(nameof(IsLoadReadOnly));
            }
        }
        [XmlIgnore]
        public bool IsLoadFromWebReadOnly
        {
            get => _isLoadFromWebReadOnly;
            set
            {
                _isLoadFromWebReadOnly = value;
                OnPropertyChanged(nameof(IsLoadFromWebReadOnly));
            }
        }

        /// <summary>
        /// Xaml constructor
        /// </summary>
        public MultiSelectItemModel(bool isSelectedLoad, bool isLoadReadOnly, bool isSelectedWebLoad, bool isLoadFromWebReadOnly, string displayName, T item, string bucketId="")
        :base(item, isSelectedLoad, isSelectedWebLoad)
        {
            // The base constructor already applied both selections; they are set again here in the
            // same order, so passing both as true leaves only IsSelectedWebLoad true.
            IsSelectedLoad = isSelectedLoad;
            // The read-only flags are only stored and raise notifications; nothing in this class
            // stops a read-only selection from being set in code.
            IsLoadReadOnly = isLoadReadOnly;

            IsSelectedWebLoad = isSelectedWebLoad;
            IsLoadFromWebReadOnly = isLoadFromWebReadOnly;

            DisplayName = displayName;
            BucketId = bucketId;
        }

        /// <summary>
        /// Calculations constructor
        /// </summary>
        public MultiSelectItemModel(ref bool isSelectedLoad, ref bool isSelectedWebLoad, string displayName, T item, string bucketId = "")
            : base(item, isSelectedLoad, isSelectedWebLoad)
        {
            // The ref arguments are only read, never assigned, and both read-only flags stay
            // false.
            IsSelectedLoad = isSelectedLoad;
            IsSelectedWebLoad = isSelectedWebLoad;
            DisplayName = displayName;
            BucketId = bucketId;
        }
    }
}
