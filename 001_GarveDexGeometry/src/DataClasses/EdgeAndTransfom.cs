using Autodesk.Revit.DB;

namespace GarveDex.Geometry.DataClasses;

/// <summary>
/// An edge and the transform that places it in the model (null where it is already there).
/// </summary>
public class EdgeAndTransfom
{
    public Edge Edge;
    public Transform T;

    public EdgeAndTransfom(Edge edge, Transform t)
    {
        Edge = edge;
        T = t;
    }
}
