/*
 * Names where a reference lies: point, edge, face, plane, cut plane or solid.
 */
namespace GarveDex.Geometry
{
    public enum ReferenceLocation
    {
        Unknown,
        Point,
        Edge,
        Face,
        ReferencePlane,
        OnCutPlane,
        InSolid
    }
}
