/*
 * Placement rule for rebar dimensions. NoRule is captioned Nearest Side, and the other two fix the
 * top-left or bottom-right side.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public enum RebarDimensionPositioningRules
    {
        [LocalizationKey("globalCaptionNoRule", "Nearest Side")]
        NoRule,

        [LocalizationKey("globalTopLeft", "Top-Left")]
        TopLeftRule,

        [LocalizationKey("globalBottomRightRule", "Bottom-Right")]
        BottomRight
    }
}
