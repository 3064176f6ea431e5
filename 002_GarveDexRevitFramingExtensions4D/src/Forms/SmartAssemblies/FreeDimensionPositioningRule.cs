/*
 * Placement rule for free dimensions: bottom-right only, or top-left together with bottom-right.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public enum FreeDimensionPositioningRule
    {
        [LocalizationKey("globalBottomRightRule", "Bottom-Right")]
        BottomRight,

        [LocalizationKey("globalTopLeftRule", "Top-Left and Bottom-Right")]
        TopLeftBottomRightRule
    }
}
