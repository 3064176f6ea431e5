namespace GarveDex.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Why a frame's segment is split.
    /// </summary>
    public enum SplitReasons
    {
        None,
        TopBottomPlateSplit
    }
}
