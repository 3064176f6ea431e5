/*
 * Extension predicates that group ArrayFromTopBottom values by the end a row array is counted
 * from, so callers can test the direction without listing the enum members.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.RP;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

public static class ArrayFromTopBottomUtils
{
    public static bool IsFromTop(this ArrayFromTopBottom enu)
    {
        return enu == ArrayFromTopBottom.FromHigherElementInPairFromTop || enu == ArrayFromTopBottom.FromTop;
    }

    public static bool IsFromBottom(this ArrayFromTopBottom enu)
    {
        return enu == ArrayFromTopBottom.FromHigherElementInPairFromBottom || enu == ArrayFromTopBottom.FromBottom;
    }

    public static bool IsFromBottomWithCenter(this ArrayFromTopBottom enu)
    {
        // FromMiddle is added only here, so it gives true from this method and false from both
        // IsFromTop and IsFromBottom.
        return IsFromBottom(enu) || enu == ArrayFromTopBottom.FromMiddle;
    }
}
