/*
 * Vertical placement rule for a tag, mirroring the horizontal enum member for member. Top and
 * Bottom stand where Left and Right do, so matching members have the same number.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    public enum TagginRulePositionVertical
    {
        [LocalizationKey("globalCaptionTop", "top")]
        Top,

        [LocalizationKey("globalCaptionBottom", "bottom")]
        Bottom,

        [LocalizationKey("globalCaptionCenter", "center")]
        Center,

        [LocalizationKey("globalCaptionPositionByHost", "position by host")]
        PositionByHost,

        /// <summary>
        /// Value 4, the same as ByElementRebar in the horizontal enum.
        /// </summary>
        [LocalizationKey("globalCaptionByElement", "By Element")]
        ByElementRebar
    }
}
