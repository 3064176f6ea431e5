/*
 * Declares six starting points for a nogging array; None is zero, so it is the default.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum ArrayFromTopBottom
    {
        None,
        FromTop,
        FromBottom,
        FromMiddle,
        FromHigherElementInPairFromTop,
        FromHigherElementInPairFromBottom,
    }
}
