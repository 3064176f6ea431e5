/*
 * Where a layer selection comes from: framing, sheathing and paneling, or row.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.HostLink
{
    public enum LayerSelectionSource
    {
        Framing,
        SheathingPaneling,
        Row,
    }
}
