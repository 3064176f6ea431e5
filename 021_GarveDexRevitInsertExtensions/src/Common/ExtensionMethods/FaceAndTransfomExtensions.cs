using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.Revit.InsertExtensions.Common.ExtensionMethods;

/// <summary>
/// A face with its transform, worked on in model coordinates.
/// </summary>
public static class FaceAndTransfomExtensions
{
    private static Transform GetTransform(FaceAndTransfom face) => face.T ?? Transform.Identity;

    /// <summary>
    /// The point projected on the face; null where its projection falls outside the face.
    /// </summary>
    public static XYZ GetPointProjected(this FaceAndTransfom face, XYZ point)
    {
        var projected = face.Face.Project(GetTransform(face).Inverse.OfPoint(point));
        return projected == null ? null : GetTransform(face).OfPoint(projected.XYZPoint);
    }

    /// <summary>
    /// A point of the face.
    /// </summary>
    public static XYZ GetOrigin(this FaceAndTransfom face)
    {
        return GetTransform(face).OfPoint(face.Face.GetNotTransformedOrigin());
    }

    public static SetComparisonResult Intersect(this FaceAndTransfom face, Curve curve)
    {
        return face.Face.Intersect(curve.CreateTransformed(GetTransform(face).Inverse));
    }

    /// <summary>
    /// The points where the curve crosses the face; null where it does not.
    /// </summary>
    public static List<XYZ> GetIntersections(this FaceAndTransfom face, Curve curve)
    {
        if (face.Face.Intersect(curve.CreateTransformed(GetTransform(face).Inverse), out var results) != SetComparisonResult.Overlap || results == null)
            return null;
        return results.Cast<IntersectionResult>().Select(r => GetTransform(face).OfPoint(r.XYZPoint)).ToList();
    }
}
