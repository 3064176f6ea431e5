/*
 * Declares three choices for an additional sloped offset: None, HalfDepth and FullDepth.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum AdditionalSlopedOffsetType
    {
        None,
        HalfDepth,
        FullDepth,
    }
}
