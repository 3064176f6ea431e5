namespace GarveDex.SplitExtentions.View
{
    /// <summary>
    /// The split tab of a part or sheathing configuration: the split settings it edits, saved with the configuration.
    /// </summary>
    public class SplitSettingViewModel
    {
        public SplitSettings SplitS { get; set; }
    }
}
