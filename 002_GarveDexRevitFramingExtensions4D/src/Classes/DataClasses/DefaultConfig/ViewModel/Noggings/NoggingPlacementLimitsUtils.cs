/*
 * Localized captions and grouping predicates for NoggingPlacementLimits, used to decide whether
 * noggings are limited to openings and how opening joins and from/to limits apply.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

public static class NoggingPlacementLimitsUtils
{
    /// <summary>
    /// A value without a case returns the fixed marker text instead of throwing.
    /// </summary>
    public static string GetCaption(NoggingPlacementLimits enu)
    {
        switch(enu)
        {
            case NoggingPlacementLimits.All:
                {
                    return Ac.Mui.Localization.GetString("globalCaptionPlaceAll");
                }
            case NoggingPlacementLimits.SkipOpenings:
                {
                    return Ac.Mui.Localization.GetString("globalCaptionSkipOpenings");
                }
            case NoggingPlacementLimits.OnlyOpenings:
                {
                    return Ac.Mui.Localization.GetString("globalCaptionOnlyOpenings");
                }
            case NoggingPlacementLimits.OnlyWindowsCat:
                {
                    return Ac.Mui.Localization.GetString("globalCaptionOnlyWindowsCat");
                }
            case NoggingPlacementLimits.OnlyDoorsCat:
                {
                    return Ac.Mui.Localization.GetString("globalCaptionOnlyDoorsCat");
                }
            case NoggingPlacementLimits.OnlyOpeningsCat:
                {
                    return Ac.Mui.Localization.GetString("globalCaptionOnlyOpeningsCat");
                }
            default:
                return "-NO TRANSLATION-";
        }
    }

    public static bool AllowsOnlyOnSomeKindOfOpening(this NoggingPlacementLimits enu)
    {
        return enu == NoggingPlacementLimits.OnlyOpenings || enu == NoggingPlacementLimits.OnlyWindowsCat || enu == NoggingPlacementLimits.OnlyDoorsCat || enu == NoggingPlacementLimits.OnlyOpeningsCat;
    }

    /// <summary>
    /// Tests the same four Only... members as AllowsOnlyOnSomeKindOfOpening, so the two always
    /// agree.
    /// </summary>
    public static bool UseFromToLimits(NoggingPlacementLimits enu)
    {
        return enu == NoggingPlacementLimits.OnlyDoorsCat || enu == NoggingPlacementLimits.OnlyWindowsCat || enu == NoggingPlacementLimits.OnlyOpeningsCat || enu == NoggingPlacementLimits.OnlyOpenings;
    }

    /// <summary>
    /// True only for OnlyOpenings and SkipOpenings, so the category-based Only... values and All
    /// give false.
    /// </summary>
    public static bool AllowsOpeningJoining(NoggingPlacementLimits enu)
    {
        return enu == NoggingPlacementLimits.OnlyOpenings || enu == NoggingPlacementLimits.SkipOpenings;
    }
}
