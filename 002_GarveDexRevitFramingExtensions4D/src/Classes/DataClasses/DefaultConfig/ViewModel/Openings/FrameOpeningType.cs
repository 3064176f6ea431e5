namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The kind of opening whose framing a custom join builds.
    /// </summary>
    public enum FrameOpeningType
    {
        StandardOpening,
    }
}
