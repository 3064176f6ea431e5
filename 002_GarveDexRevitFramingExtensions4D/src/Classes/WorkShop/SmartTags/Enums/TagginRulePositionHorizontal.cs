/*
 * Horizontal placement rule for a tag: fixed left, right or center, taken from the host, or taken
 * from the element.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    public enum TagginRulePositionHorizontal
    {
        [LocalizationKey("globalCaptionLeft", "left")]
        Left,

        [LocalizationKey("globalCaptionRight", "right")]
        Right,

        [LocalizationKey("globalCaptionCenter", "center")]
        Center,

        [LocalizationKey("globalCaptionPositionByHost", "position by host")]
        PositionByHost,

        /// <summary>
        /// ByElementRebar uses the generic By Element caption key, which the vertical rule enum
        /// shares.
        /// </summary>
        [LocalizationKey("globalCaptionByElement", "By Element")]
        ByElementRebar
    }
}
