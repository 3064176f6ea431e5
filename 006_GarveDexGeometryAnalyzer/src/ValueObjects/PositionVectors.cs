using Autodesk.Revit.DB;

namespace GarveDex.GeometryAnalyzer.ValueObjects;

/// <summary>
/// The directions an element is parsed in and the transform its geometry was moved by before parsing.
/// </summary>
public class PositionVectors
{
    public PositionVectors(FrameVectorBase frameVectorsBase, Transform appliedTransform = null)
    {
        FrameVectorsBase = frameVectorsBase;
        AppliedTransform = appliedTransform ?? Transform.Identity;
    }

    public FrameVectorBase FrameVectorsBase { get; }

    public Transform AppliedTransform { get; }
}
