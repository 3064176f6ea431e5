namespace GarveDex.Revit.FramingExtensions4D.Classes.Library
{
    /// <summary>
    /// A row of the framing tool's selection lists: the catalog row of the common controls with one selection
    /// flag (the load flag) and the group it is shown under.
    /// </summary>
    [System.Xml.Serialization.XmlType(Namespace = "GarveDex.Revit.FramingExtensions4D")] // the common controls' row of the same name is its base
    public class MultiSelectItemModel<T> : CommonControls.LoadFamilies.MultiSelectItemModel<T>
    {
        private string _groupName;

        public MultiSelectItemModel()
        {
        }

        public MultiSelectItemModel(bool isSelected, string displayName, T item)
        {
            IsSelected = isSelected;
            DisplayName = displayName;
            Item = item;
        }

        public MultiSelectItemModel(bool isSelected, string displayName, T item, string groupName) : this(isSelected, displayName, item)
        {
            GroupName = groupName;
        }

        public bool IsSelected
        {
            get => IsSelectedLoad;
            set
            {
                IsSelectedLoad = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public string GroupName
        {
            get => _groupName;
            set
            {
                _groupName = value;
                OnPropertyChanged(nameof(GroupName));
            }
        }
    }
}
