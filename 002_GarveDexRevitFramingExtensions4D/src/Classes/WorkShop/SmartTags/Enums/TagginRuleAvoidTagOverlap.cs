/*
 * Chooses the axes on which tag overlap is avoided: none, both, vertical only or horizontal only.
 * The values run 0 to 3 in that order.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    public enum TagginRuleAvoidTagOverlap
    {
        [LocalizationKey("globalCaptptionNone", "none")]
        None,

        [LocalizationKey("globalCaptionVerticallyAndHorizontally", "verticallyAndHorizontally")]
        VerticallyAndHorizontally,

        [LocalizationKey("globalCaptionOnlyVertically", "vertically")]
        Vertically,

        [LocalizationKey("globalCaptionOnlyHorizontally", "horizontally")]
        Horizontally
    }
}
