namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    /// <summary>
    /// The opening framing settings of a framing configuration; the dialog keeps a field of it and reads none of it,
    /// the openings' settings being in their own configurations (FrameInfoOpeningConfig).
    /// </summary>
    public class DefaultOpeningFrameInfo
    {
    }
}
