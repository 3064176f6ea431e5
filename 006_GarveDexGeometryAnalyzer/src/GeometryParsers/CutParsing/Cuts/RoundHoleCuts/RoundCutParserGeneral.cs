/*
 * Recognizes round openings and drilled holes in a beam cut and turns each group of matching
 * cylindrical faces into a DrillCut with position, cross measures, depth and diameter. Calculate
 * first filters by cut side and cut type, then derives the reference planes once for the whole
 * cut, then loops over face groups, placing each hole center where the cylinder axis meets the cut
 * side plane. Depth defaults to the distance through to the opposite plane and is shortened when
 * the hole ends inside the beam, which also switches the type from RoundOpening to RoundHole.
 * Exceptions are swallowed, so the caller gets the drills found so far and never a throw.
 */
using GarveDex.CollectionExtensions;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;
using GarveDex.GeometryAnalyzer.Enums;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.GeometryParsers.Cuts;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.GeometryAnalyzer;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;
using Line = Autodesk.Revit.DB.Line;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;

public class RoundCutParserGeneral : ICutParser
{
    /// <summary>
    /// Returns an empty list, not null, when the side or type is unsupported or a reference plane
    /// is missing; the incoming cut's Position and MainFace may be changed on the way.
    /// </summary>
    public List<ICut> Calculate(IParsedElement beamData, CutInfo cut)
    {
        List<ICut> drills = new List<ICut>();

        try
        {
            // Only the fence, fence-opposite, table and top sides are handled; any other position
            // ends with no drills.
            if (cut.Position != CutPosition.FenceOpSide && cut.Position != CutPosition.FenceSide && cut.Position != CutPosition.TableSide && cut.Position != CutPosition.TopSide)
            {
                return drills;
            }

            // When face analysis gives no type, the beam-level check can still promote the cut to
            // RoundOpening; every other type returns empty.
            CutType cutType = CutInfo.DefinePosibleOpeningCutTypeByFaces(cut);
            if (cutType == CutType.None && CutsRecognizeUtils.IsPosibleRoundOpening(beamData, cut))
            {
                cutType = CutType.RoundOpening;
            }

            if (cutType != CutType.RoundOpening)
            {
                return drills;
            }


            // A fence-side cut is moved to the fence-opposite side when the host solid reports
            // that side among its cut-face positions, and MainFace is cleared so it no longer
            // points at the old side. This changes the caller's CutInfo, and every plane below is
            // taken from the updated position.
            if (cut.Position == CutPosition.FenceSide)
            {
                var positions = cut.HostSolidData?.BF.FindCutPositions(cut.CutFaces);
                if (positions?.Any(cutPos => cutPos == CutPosition.FenceOpSide) == true)
                {
                    cut.Position = CutPosition.FenceOpSide;
                    cut.MainFace = null;
                }
            }

            Plane cutPositionPlane = beamData.BP.GetBoundingPlaneByPosition(cut.Position);
            // Only cylindrical faces are tested here, so non-cylindrical faces of the same cut
            // cannot make it fail.
            if (!CutParsingHelperUtils.CheckIfFacesArePerpendicularToPositionPlane(cut.CutFaces.FindAll(x => x.F is CylindricalFace), cutPositionPlane))
            {
                return drills;
            }

            CutPosition opositePlaneposition = CutPosition.None;
            Plane opositeserverplane = CutParsingHelperUtils.GetOpositePlane(beamData, cut.Position, ref opositePlaneposition);
            if (opositeserverplane == null)
            {
                return drills;
            }

            Plane normalFaceToCutPosition = null;
                
            // Also fills normalFaceToCutPosition through the ref argument; that plane later gives
            // CrossMeas2.
            Plane crossMeas1Plane = CutParsingHelperUtils.GetPlaneForOpeningCenterDistanceFromSide(beamData, cut.Position, ref normalFaceToCutPosition);

            if (crossMeas1Plane == null)
            {
                return drills;
            }

            List<List<FaceInfo>> groupedFaces = FaceInfo.GroupCylindricalFacesByOriginAndSize(cut.CutFaces);

            // Faces left outside every cylindrical group; when any exist they are probed below as
            // the place where the hole ends.
            List<FaceInfo> gattheringFaces = cut.CutFaces.FindAll(x => !groupedFaces.Any(gr => gr.Contains(x)));

            foreach (var item in groupedFaces)
            {
                try
                {

                    // The group's first cylindrical face supplies the axis, origin and radius used
                    // for the whole hole.
                    CylindricalFace csylFace = item.Find((FaceInfo cf) => cf.F is CylindricalFace).F as CylindricalFace;


                    // The unbound axis line meets the cut side plane at the hole center; a null
                    // result, such as an axis parallel to the plane, skips this group.
                    XYZ centerOfOpeningOnRevitFace = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineUnbound(csylFace.Origin, csylFace.Axis), cutPositionPlane, true);
                    if (centerOfOpeningOnRevitFace == null)
                    {
                        continue;
                    }

                    // Projecting the intersection again snaps it exactly onto the plane, so the
                    // distances below are measured from the face itself.
                    centerOfOpeningOnRevitFace = ProjectionUtils.PointProjectionOnPlane(cutPositionPlane, centerOfOpeningOnRevitFace);

                    XYZ firstMeasPoint = ProjectionUtils.PointProjectionOnPlane(crossMeas1Plane, centerOfOpeningOnRevitFace);

                    XYZ secondMesPoint = ProjectionUtils.PointProjectionOnPlane(normalFaceToCutPosition, centerOfOpeningOnRevitFace);

                    if(firstMeasPoint == null)
                    {
                        continue;
                    }

                    // The perpendicular foot of the center on the unbound beam axis; its distance
                    // from the start plane becomes DistanceFromStart1.
                    XYZ insPoint90 = ProjectionUtils.GetPointProjectedWith90Deg(LineUtils.MakeLineUnbound(beamData.LC_by_Solids as Line), centerOfOpeningOnRevitFace);
                    if (insPoint90 == null)
                    {
                        continue;
                    }

                    // A point 1000 units along the reversed plane normal; line l from the center
                    // is what gets intersected with the leftover faces.
                    XYZ p2 = centerOfOpeningOnRevitFace + cutPositionPlane.Normal.Negate() * 1000;

                    Line l = LineUtils.NewLine(centerOfOpeningOnRevitFace, p2, true);

                    XYZ firstcutIntersectionOnOpositeServerPlane = ProjectionUtils.PointProjectionOnPlane(opositeserverplane, centerOfOpeningOnRevitFace);

                    // Default depth is the full distance to the opposite plane, i.e. a through
                    // opening.
                    double holeDepth = centerOfOpeningOnRevitFace.DistanceTo(firstcutIntersectionOnOpositeServerPlane);

                    bool drillDepthednessNotDefined = true;

                    // With no leftover faces, the hole end is estimated from the group's own face
                    // points instead.
                    if (EnumerableExtensions.IsEmpty(gattheringFaces))
                    {

                        try
                        {
                            double offsetIntFace = cutPositionPlane.DistanceTo(opositeserverplane);
                            List<XYZ> allExceedingPoints = FaceInfo.CollectAllCutFacesPoints(item);
                            // Example: if the two planes are 120 apart and the farthest cylinder
                            // point lies 80 from the cut plane, depth becomes 80 and the hole
                            // counts as blind; at 120 the through depth is kept.
                            XYZ exceedingPoint = cutPositionPlane.MostDistantPoint(allExceedingPoints);
                            double offsetL = cutPositionPlane.DistanceTo(exceedingPoint);
                            if (offsetL.IsLessAndNotEqual(offsetIntFace))
                            {
                                firstcutIntersectionOnOpositeServerPlane = exceedingPoint;
                                holeDepth = offsetL;
                                drillDepthednessNotDefined = false;
                            }

                        }
                        catch
                        {

                        }

                    }
                    else
                    {

                        // The first leftover face that l crosses exactly once sets the depth;
                        // faces with zero or several hits, or that throw, are passed over.
                        foreach (FaceInfo cutsurface in gattheringFaces)
                        {
                            try
                            {
                                List<XYZ> cutD = IntersectionUtils.FindIntersectionMethod(l, cutsurface.F);
                                if (!CollectionUtils.IsNullOrEmptyIList(cutD) && cutD.Count == 1)
                                {
                                    firstcutIntersectionOnOpositeServerPlane = cutD[0];
                                    holeDepth = centerOfOpeningOnRevitFace.DistanceTo(cutD[0]);
                                    drillDepthednessNotDefined = false;
                                    break;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                
                    // CrossMeas1Op is measured from the bounding plane whose normal opposes
                    // crossMeas1Plane, giving the center's distance from the other side.
                    var drill = new DrillCut
                        {
                            CutData = cut,
                            Type = cutType,
                            DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(insPoint90, beamData.BP.StartPlaneForDistance),
                            CutPositionPlane = cutPositionPlane,
                            crossMeasPlane1 = crossMeas1Plane,
                            crossMeasPlane2 = normalFaceToCutPosition,
                            CrossMeas1 = centerOfOpeningOnRevitFace.DistanceTo(firstMeasPoint),

                            CrossMeas1Op = beamData.BP.FindPlaneByNormal(crossMeas1Plane.Normal.Negate(), false).DistanceTo(centerOfOpeningOnRevitFace),

                            CrossMeas2 = centerOfOpeningOnRevitFace.DistanceTo(secondMesPoint), 
                            Depth = holeDepth,
                            InsertionPoint = centerOfOpeningOnRevitFace,
                            DepthPoint = firstcutIntersectionOnOpositeServerPlane,
                        
                    };

                    // A depth found inside the beam makes this a RoundHole; otherwise it stays a
                    // RoundOpening.
                    if (!drillDepthednessNotDefined)
                    {
                        drill.Type = CutType.RoundHole;
                    }

                    // get_Radius(0) returns a vector, and its length is the radius: a vector of
                    // length 6 gives Radius 6 and Diameter 12.
                    XYZ r = csylFace.get_Radius(0);
                    drill.Radius = centerOfOpeningOnRevitFace.DistanceTo(centerOfOpeningOnRevitFace + r);
                    drill.Diameter = drill.Radius * 2;
                    drills.Add(drill);





                }
                catch (Exception)
                {

                }

            }
        }
        catch
        {
        }



        // Drills added before any failure are still returned.
        return drills;
    }
}
