using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// The sortings that run before the numbering; one of the structural framing sortings at most.
    /// </summary>
    public class SortAndNumberingConfiguration
    {
        public List<MultiSelectSortNumberItemModel> Items { get; set; } = new List<MultiSelectSortNumberItemModel>();
    }

    public class MultiSelectSortNumberItemModel : MultiSelectItemModel<SortAndNumberingType>
    {
    }

    public enum SortAndNumberingType
    {
        SortStrFramingByAssemblyName,
        SortStrFramingById,
        SortStrFramingByWallMark,
        SortStructuralFramingFromStartToEnd,
    }
}
