/*
 * Names four frame sides: left, right, side left and side right.
 */
namespace GarveDex.Revit.FramingExtensions4D.Frame
{
    public enum FrameSide
    {
        Left,
        Right,
        SideLeft,
        SideRight,
    }
}
