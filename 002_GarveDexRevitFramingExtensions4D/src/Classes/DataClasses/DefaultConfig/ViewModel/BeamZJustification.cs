/*
 * Lists the beam justifications, of which Origin is the only one.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum BeamZJustification
    {
        Origin,
    }
}
