/*
 * Declares six placement limits; All is zero, so an unset value means All.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum NoggingPlacementLimits
    {
        All,
        SkipOpenings,
        OnlyOpenings,
        OnlyWindowsCat,
        OnlyDoorsCat,
        OnlyOpeningsCat,
    }
}
