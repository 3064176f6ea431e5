/*
 * Declares three choices, OnLayerBottom, OnLayerCenter and OnLayerTop; OnLayerBottom is the zero
 * default.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum ArrayNoggingOffsetType
    {
        OnLayerBottom,
        OnLayerCenter,
        OnLayerTop,
    }
}
