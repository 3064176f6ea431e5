/*
 * The states a layer join check can report, from no connection to already occupied.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    public enum LayerConnectionState
    {
        None,
        Pass,
        Connects,
        AlreadyOccupied,
    }
}
