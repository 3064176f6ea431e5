namespace GarveDex.SplitExtentions
{
    /// <summary>
    /// The split settings that a part or sheathing configuration's split tab edits.
    /// </summary>
    public class SplitSettings
    {
    }
}
