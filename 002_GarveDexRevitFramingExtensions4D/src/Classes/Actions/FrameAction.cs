namespace GarveDex.Revit.FramingExtensions4D.Classes.Actions
{
    /// <summary>
    /// What framing does with a layer: frame it, update its frame, or remove the frame (or all the host's frames)
    /// and frame it anew; or ask the user which, where the layer is framed already.
    /// </summary>
    public enum FrameAction
    {
        PromtToSelectAction,
        Frame,
        Update,
        DeleteAndReframe,
        ClearAndReFrame
    }
}
