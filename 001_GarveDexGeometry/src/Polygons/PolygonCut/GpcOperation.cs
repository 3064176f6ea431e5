/*
 * Names four boolean operations on polygons: difference, intersection, XOR and union.
 */
namespace GarveDex.Geometry.Polygons.PolygonCut
{
    public enum GpcOperation
    {
        Difference,
        Intersection,
        XOr,
        Union
    }
}
