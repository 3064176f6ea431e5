/*
 * Direction of total diagonal dimensions. Every member carries a LocalizationKey with a key and an
 * English caption, and BottomToTop, which is 0, is the default.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public enum TotalDiagonalDimensionMode
    {
        [LocalizationKey("globalCaptionBottomToTop", "Bottom to Top")]
        BottomToTop,
        [LocalizationKey("globalCaptionTopToBottom", "Top to Bottom")]
        TopToBottom,
        [LocalizationKey("globalCaptionBoth", "Both")]
        Both,
    }
}
