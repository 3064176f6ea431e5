/*
 * Declares a single value, CurrentFrame, which is also the enum's default.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum FrameSource
    {
        CurrentFrame,
    }
}
