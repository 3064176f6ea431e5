/*
 * Picks, from a set of faces, the ones that bound a body at the end facing the given side plane.
 * First come non-cylindrical faces whose normal matches the side direction and that lie on the
 * side plane. Next, each remaining face that CutInfo counts as an end cut is added if its center
 * is no farther from the side plane than from the opposite bounding plane. Only if both steps find
 * nothing does a fallback take faces whose normal does not lie in the Left plane. That fallback
 * drops faces on the other bounding planes and faces whose normal ray misses the side plane.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Utilities;
using System.Collections.Generic;
using System.Linq;
using GarveDex.ElementUtils;

namespace GarveDex.GeometryAnalyzer.Utils;

public static class BoundingFacesUtils
{
    public static List<FaceInfo> ExtractStartEndBoundingFaces(Plane side, BoundingPlanes bp, List<FaceInfo> facesToProceed)
    {
        List<FaceInfo> boundingFaces = new List<FaceInfo>();

        try
        {
            var mainPlane = bp.Left;

            var remainingFaces = facesToProceed.FindAll(x => x.F is not CylindricalFace);

            // Every bounding plane except those whose normal equals the side normal, compared as
            // points within the default tolerance.
            var remainingSidePlanes = bp.AllPlanes.FindAll(x => !PointUtils.IsTwoPointsEqualByDoubleComparison(side.Normal, x.Normal, GeometryConfig.DefaultTolerance));

            List<FaceInfo> facesInSideDirection = FaceInfo.FindFacesByDirection(side.Normal, null, remainingFaces);
            if (GarveDex.Utilities.CollectionUtils.IsNullOrEmptyIList(facesInSideDirection) is false)
            {
                boundingFaces = facesInSideDirection.FindAll(f => PlaneUtils.IsFaceOnPlane(f.F, side));
            }
            
            // Removing by GUID keeps faces already chosen from being tested again as end cuts.
            remainingFaces.RemoveAll(x => boundingFaces.Any(bf => bf.GUID == x.GUID));

            foreach (FaceInfo fi in remainingFaces)
            {
                if (CutInfo.IsCutFaceIsEndCut(fi, bp, facesToProceed))
                {
                    XYZ current = FaceUtils.GetFaceCenter(fi.F, null);

                    var onSide = ProjectionUtils.PointProjectionOnPlane(side, current);
                    XYZ onSideOpp = ProjectionUtils.PointProjectionOnPlane(bp.FindPlaneByNormal(side.Normal.Negate()), current);
                    double currentDistance = onSide.DistanceTo(current);
                    double currentDistanceSideOpp = onSideOpp.DistanceTo(current);

                    // Ties go to this side. A center 2 from side and 2 from the opposite plane is
                    // kept, while 2 against 1.5 is dropped.
                    if (currentDistance < currentDistanceSideOpp || DoubleUtilities.IsDoublesEqual(currentDistance, currentDistanceSideOpp))
                    {
                        boundingFaces.Add(fi);
                    }
                }
            }

            remainingFaces.RemoveAll(x => boundingFaces.Any(bf => bf.GUID == x.GUID));

            if (GarveDex.Utilities.CollectionUtils.IsNullOrEmptyIList(boundingFaces))
            {
                // Projecting the normal onto the Left plane changes it only when the normal has a
                // component across that plane. So faces whose normal lies in the Left plane are
                // dropped.
                boundingFaces = remainingFaces.FindAll(x => !VectorUtils.GetVectorOnPlane(FaceUtils.GetNormal(x.F, Transform.Identity, true), mainPlane).IsAlmostEqualTo(FaceUtils.GetNormal(x.F, Transform.Identity, true)));

                // double check ends by facenormals
                boundingFaces.RemoveAll(x => remainingSidePlanes.Any(p => PlaneUtils.IsFaceOnPlane(x.F, p)));

                // A long segment from the face center along its normal is intersected with side.
                // Faces whose normal points away from side get no intersection and are removed.
                boundingFaces.RemoveAll(x => IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineBound(FaceUtils.GetFaceCenter(x.F, Transform.Identity),
                    FaceUtils.GetFaceCenter(x.F, Transform.Identity) + (FaceUtils.GetNormal(x.F, Transform.Identity, true) * 1_000_000)),
                    side, false) == null);                
            }
        }
        catch
        {
            throw;
        }

        return boundingFaces;
    }
}
