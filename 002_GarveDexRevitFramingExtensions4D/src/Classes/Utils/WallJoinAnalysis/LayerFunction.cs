/*
 * Picks a layer group: all layers, the core, or the external or internal layers.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public enum LayerFunction
    {
        All,
        Core,
        External,
        Internal,
    }
}
