/*
 * Choices for placing dimensions. The first two carry localization keys with default captions,
 * while EachElementAtItsOwn has none.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    public enum DimensionPositioningRules
    {
        [LocalizationKey("globalTopLeftRule", "Top-Left and Bottom-Right")]
        TopLeftRule,
        [LocalizationKey("globalCaptionNoRule", "Nearest Side")]
        NoRule,
        EachElementAtItsOwn
    }
}
