/*
 * Modes of the framing UI: creating framing, or modifying it in general, by join kind, for
 * bracing, or by direction.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public enum FramingMode
    {
        Frame,

        Modify,

        ModifyMultipleConnections,

        ModifyTJoin,

        ModifyNonTJoin,

        ModifyBracing,

        ModifyBraceGroup,

        ModifyHorizontal,

        ModifyVertical,
    }
}
