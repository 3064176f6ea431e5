namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    /// <summary>
    /// What a frame join does to the plates that run into it: shortens them at the join, or splits them there.
    /// </summary>
    public enum SplitMode
    {
        Shorten,
        Split,
    }
}
