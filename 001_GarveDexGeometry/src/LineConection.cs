/*
 * Names which end of a line a connection uses, or undefined.
 */
namespace GarveDex.Geometry
{
    public enum LineConection
    {
        Undefined,
        Start,
        End
    }
}
