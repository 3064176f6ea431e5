/*
 * Names the ways to resolve an element crossing a box; only Flip exists.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Bounding
{
    public enum ElementIntersectsBoundingBoxResolveType
    {
        Flip,
    }
}
