/*
 * Either leave as placed or flip; ToolSettings holds two such choices.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum RightSideRotateType
    {
        DoNotRotate,
        Flip,
    }
}
