/*
 * Three values; OffsetTypeUtils treats only Vertically as vertical and none as horizontal.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum OffsetType
    {
        Default,
        Vertically,
        BySlope,
    }
}
