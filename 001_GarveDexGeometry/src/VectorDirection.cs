/*
 * Names a vector direction as right, left or undefined.
 */
namespace GarveDex.Geometry
{
    public enum VectorDirection
    {
        Undefined,
        Right,
        Left
    }
}
