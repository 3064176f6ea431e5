/*
 * Names whether placement is by a point, a curve, or undefined.
 */
namespace GarveDex.Geometry
{
    public enum PlacementType
    {
        Undefined,
        Point,
        Curve
    }
}
