using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    /// <summary>
    /// The settings of a vertical block added to a frame: the block of framing elements that makes it.
    /// </summary>
    public class AdditionalVerticalBlockSettings
    {
        public CustomConnectionBase Block { get; set; } = new CustomConnectionBase();
    }
}
