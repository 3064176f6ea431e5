using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.ValueObjects;

namespace GarveDex.GeometryAnalyzer.ExtensionMethods;

public static class FaceTransformExtensions
{
    /// <summary>
    /// The face's own frame at its centre: along its U and V directions, with its normal; a face that has none
    /// (not flat) gets the project's axes there.
    /// </summary>
    public static Transform ComputeTransformByUVNotNullable(this Face face)
    {
        var transform = Transform.Identity;
        transform.Origin = FaceUtils.GetFaceCenter(face);
        if (face is PlanarFace planar)
        {
            transform.BasisX = planar.XVector;
            transform.BasisY = planar.YVector;
            transform.BasisZ = planar.FaceNormal;
        }

        return transform;
    }

    public static FrameVectorBase GetFrameVectorsBase(this Transform transform)
    {
        return FrameVectorBase.Create(transform.BasisZ, transform.BasisX, transform.BasisY);
    }
}
