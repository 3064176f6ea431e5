/*
 * INVALID, the first value, is the default. None and NONE are distinct values.
 */
namespace GarveDex.Revit.FramingExtensions4D.Frame.Layers
{
    public enum FrameLayerType
    {
        INVALID,
        None,
        NONE,
        Frame,
        SecondaryFrame,
        WoodLog,
        Nailer,
        Siding,
        VerticalSiding,
        Batting,
        Sheeting,
        Paneling,
    }
}
