/*
 * Placement side for total dimensions, top-left or bottom-right, sharing caption keys with the
 * rebar and free dimension rules.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public enum TotalDimensionPositioningRule
    {
        [LocalizationKey("globalTopLeft", "Top-Left")]
        TopLeft,

        [LocalizationKey("globalBottomRightRule", "Bottom-Right")]
        BottomRight
    }
}
