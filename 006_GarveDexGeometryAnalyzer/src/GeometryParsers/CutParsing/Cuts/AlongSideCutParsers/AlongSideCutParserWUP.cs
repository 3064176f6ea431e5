/*
 * Turns a cut face lying along one of a beam's four long sides into a single MachineOperation. It
 * needs the side plane named by the cut position, that plane's opposite, and the left and right
 * side planes for the position. It also requires the lines where the side, left and right planes
 * meet the cut face to run along the length direction, which is the right plane's normal. From the
 * face's edge points it derives the insertion point, depth, two cross measurements, angle, order
 * and distance from the end. Any unmet condition, or any exception, yields an empty list.
 */
using Autodesk.Revit.DB;

using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using GarveDex.GeometryAnalyzer.GeometryParsers.Cuts;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.GeometryAnalyzer.Enums;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers;

public class AlongSideCutParserWUP : ICutParser
{
    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        try
        {
            if (cut == null || cut.MainFace == null)
            {
                return new();
            }

            // Only the four long-side positions are handled; any other position falls through to
            // the empty result.
            if (cut.Position == CutPosition.FenceOpSide || cut.Position == CutPosition.FenceSide || cut.Position == CutPosition.TableSide || cut.Position == CutPosition.TopSide)
            {
                Plane pl = beamM.BP.GetBoundingPlaneByPosition(cut.Position);

                if (pl != null)
                {
                    // The opposite side is found by the reversed normal and is used later for the
                    // first cross measurement.
                    Plane opPLane = beamM.BP.FindPlaneByNormal(pl.Normal.Negate());

                    if (opPLane != null)
                    {
                        AlongSideCutParser.GetSidePlanes(beamM, cut, pl, out var pL, out var pR);

                        if (pL != null && pR != null)
                        {
                            Document doc = beamM.E.Document;

                            // The length direction is taken from the right bounding plane's
                            // normal. The three intersection lines below must run parallel to it
                            // in either sense.
                            XYZ lengthV = beamM.BP.Right.Normal;

                            Plane facePlane = cut.MainFace.PlaneByCenter;

                            Line? plIntLine = IntersectionUtils.PlanePlaneIntersection(pl, facePlane);
                            Line? pLIntLine = IntersectionUtils.PlanePlaneIntersection(pL, facePlane);
                            Line? pRIntLine = IntersectionUtils.PlanePlaneIntersection(pR, facePlane);

                            if (pLIntLine != null && pLIntLine.Direction.IsVectorsEqualAnySide(lengthV) &&
                                pRIntLine != null && pRIntLine.Direction.IsVectorsEqualAnySide(lengthV) &&
                                plIntLine != null && plIntLine.Direction.IsVectorsEqualAnySide(lengthV))
                            {
                                // Whether the main face counts as a clean cut decides how the face
                                // normal and the in-face vector are flipped, how the angle is
                                // measured, which point becomes the insertion point and the order
                                // value.
                                bool cleanCutMainFace = CutInfo.IsCleanCutFace(cut.MainFace, beamM.BP, beamM.Faces);

                                // The cross-product test, taken about the left plane normal,
                                // decides whether the cut lies toward the left side plane. That
                                // choice selects pL or pR and the Left or Right side throughout.
                                bool isOnTheSide = VectorUtils.isOnTheLeftByCrossProduct((cleanCutMainFace ? facePlane.Normal : facePlane.Normal.Negate()), pl.Normal, beamM.BP.Left.Normal);

                                XYZ projNorm = isOnTheSide ? pL.Normal : pR.Normal;

                                // The edge points are sorted along the chosen side's normal so
                                // that pStart is an extreme point in that direction. pStart is the
                                // reference for the in-face vector, the insertion point and the
                                // measurements.
                                List<XYZ> pts = FaceUtils.GetPointsOfFaceEadges(cut.MainFace.F);

                                pts = PointUtils.SortPointsInDirection(pts, projNorm);

                                XYZ pStart = pts.FirstOrDefault();

                                // pStart and its perpendicular foot on the chosen side's
                                // intersection line both lie in the face plane, so the vector
                                // between them lies in the face and is perpendicular to the length
                                // direction.
                                XYZ lineOnFace = VectorUtils.GetVector(ProjectionUtils.GetPointProjectedWith90Deg((isOnTheSide ? pLIntLine : pRIntLine), pStart), pStart);

                                if (!cleanCutMainFace)
                                {
                                    lineOnFace = lineOnFace.Negate();
                                }

                                double degLineOnFace = 0;

                                if (isOnTheSide)
                                {
                                    if (cleanCutMainFace)
                                    {
                                        degLineOnFace = lineOnFace.AngleOnPlaneTo(pl.Normal, beamM.BP.Left.Normal);
                                    }
                                    else
                                    {
                                        degLineOnFace = pl.Normal.AngleOnPlaneTo(lineOnFace, beamM.BP.Left.Normal);
                                    }
                                }
                                else
                                {
                                    if (cleanCutMainFace)
                                    {
                                        degLineOnFace = pl.Normal.AngleOnPlaneTo(lineOnFace, beamM.BP.Left.Normal);
                                    }
                                    else
                                    {
                                        degLineOnFace = lineOnFace.AngleOnPlaneTo(pl.Normal, beamM.BP.Left.Normal);
                                    }
                                }

                                // The AngleOnPlaneTo argument order flips between clean and
                                // non-clean faces and between the two sides, which keeps a
                                // consistent sense. The result is then turned into its complement.
                                // Example: a measured π/3 gives π/2 − π/3 = π/6, which becomes
                                // −π/6 for a non-clean face.
                                degLineOnFace = (Math.PI / 2) - degLineOnFace;

                                if (!cleanCutMainFace)
                                {
                                    degLineOnFace *= -1;
                                }

                                // Re-sorting along the side plane normal picks the point whose
                                // projection onto the left plane is used to measure depth.
                                pts = PointUtils.SortPointsInDirection(pts, pl.Normal);

                                XYZ startPoint = ProjectionUtils.PointProjectionOnPlane(beamM.BP.Left, pts.First());

                                MachineOperation mo = new(cut);

                                mo.CutFaceSide = isOnTheSide ? PositionSide.Left : PositionSide.Right;

                                // Depth is the distance from that projected point to the side
                                // plane.
                                mo.DepthV = startPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(pl, startPoint));

                                // A clean face measures from pStart. Otherwise it measures from
                                // the last re-sorted point, projected on the left plane.
                                if (cleanCutMainFace)
                                {
                                    mo.InsertionPoint = ProjectionUtils.PointProjectionOnPlane(beamM.BP.Left, pStart);

                                    mo.CrossMeas1 = pStart.DistanceTo(ProjectionUtils.PointProjectionOnPlane(opPLane, pStart));

                                    mo.CrossMeas2 = pStart.DistanceTo(ProjectionUtils.PointProjectionOnPlane(pR, pStart));
                                }
                                else
                                {
                                    mo.InsertionPoint = ProjectionUtils.PointProjectionOnPlane(beamM.BP.Left, pts.Last());

                                    mo.CrossMeas1 = mo.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(opPLane, mo.InsertionPoint));

                                    mo.CrossMeas2 = mo.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(pR, mo.InsertionPoint));
                                }

                                // Both branches set the same value: the angle itself on the left
                                // side, and its supplement π − angle on the right side. Example:
                                // π/6 on the right gives 5π/6.
                                if (cleanCutMainFace)
                                {
                                    mo.Angle = isOnTheSide ? degLineOnFace : Math.PI - degLineOnFace;
                                }
                                else
                                {
                                    mo.Angle = isOnTheSide ? degLineOnFace : Math.PI - degLineOnFace;
                                }

                                // Order is 1 for the left side and 2 for the right side on a clean
                                // face, and reversed otherwise.
                                if (cleanCutMainFace)
                                {
                                    mo.Order = isOnTheSide ? 1 : 2;
                                }
                                else
                                {
                                    mo.Order = isOnTheSide ? 2 : 1;
                                }

                                // In both branches this measures from the insertion point to
                                // pStart's projection on the right plane.
                                mo.DistanceFromEnd1 = mo.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(beamM.BP.Right, pStart));

                                return new List<ICut>() { mo };
                            }
                        }
                    }
                }
            }

            
        }
        catch (Exception)
        {
        }

        // Reached when any check fails or when the catch above swallows an exception.
        return new ();
    }
}
