using System.Collections.Generic;
using GarveDex.Common.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// The sort and mark configurations that number a group of elements.
    /// </summary>
    public class SortElementsBySortMarkConfiguration
    {
        public List<PersistableConfigurationSelectItemModel> Items { get; set; } = new List<PersistableConfigurationSelectItemModel>();
    }

    /// <summary>
    /// A chosen sort and mark configuration (its id and name); the "None" one ("-1") can't be chosen.
    /// </summary>
    public class PersistableConfigurationSelectItemModel : MultiSelectItemModel<DisplayModel>
    {
        public bool IsReadOnly
        {
            get => IsLoadReadOnly;
            set
            {
                IsLoadReadOnly = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }
    }
}
