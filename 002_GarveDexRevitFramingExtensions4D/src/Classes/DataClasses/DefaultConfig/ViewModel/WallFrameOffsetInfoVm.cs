namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The view model of a frame's offsets row: PropertyDataTemplateSelector gives a parameter holding
    /// one the FramingOffsetsTemplate. No configuration makes one yet.
    /// </summary>
    public class WallFrameOffsetInfoVm
    {
    }
}
