/*
 * Parses round openings and drilled holes for a beam cut on any of six sides, the left and right
 * ends included, and emits one DrillCut per group of cylindrical faces. After filtering by side
 * and type, Calculate sets up the cut side plane, the opposite plane and two cross-measure planes,
 * and for end cuts it replaces the latter with the fence-opposite and top bounding planes. Each
 * group's hole center is where its cylinder axis meets the cut plane. Depth runs to the opposite
 * plane unless the drill line hits one of the group's own faces exactly once, which marks a
 * RoundHole. Errors are swallowed, so a list is always returned.
 */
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
using Autodesk.Revit.DB;
using Document = Autodesk.Revit.DB.Document;
using Line = Autodesk.Revit.DB.Line;
using System;
using System.Collections.Generic;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;

public class RoundCutParserHundeggerWithLeftRight : ICutParser
{
    public List<ICut> Calculate(IParsedElement beamData, CutInfo cut)
    {
        List<ICut> drills = new List<ICut>();

        try
        {
            // Left and Right are accepted besides the four long sides; other positions return an
            // empty list.
            if (cut.Position != CutPosition.FenceOpSide && cut.Position != CutPosition.FenceSide && cut.Position != CutPosition.TableSide && cut.Position != CutPosition.TopSide && cut.Position != CutPosition.Left && cut.Position != CutPosition.Right)
            {
                return drills;
            }

            Document doc = beamData.E.Document;

            // A face-derived type comes first, and the beam check can promote None to
            // RoundOpening; any other type returns empty.
            CutType cutType = CutInfo.DefinePosibleOpeningCutTypeByFaces(cut);
            if (cutType == CutType.None && CutsRecognizeUtils.IsPosibleRoundOpening(beamData, cut))
            {
                cutType = CutType.RoundOpening;
            }

            if (cutType != CutType.RoundOpening)
            {
                return drills;
            }

            Plane cutPositionPlane = beamData.BP.GetBoundingPlaneByPosition(cut.Position);


            // Every cut face, not just the cylindrical ones, must pass the perpendicularity test
            // against the cut side plane.
            if (!CutParsingHelperUtils.CheckIfFacesArePerpendicularToPositionPlane(cut.CutFaces, cutPositionPlane))
            {
                return drills;
            }

            CutPosition oppositePlaneposition = CutPosition.None;
            Plane opositeserverplane = CutParsingHelperUtils.GetOpositePlane(beamData, cut.Position, ref oppositePlaneposition);
            if (opositeserverplane == null)
            {
                return drills;
            }

            Plane normalFaceToCutPosition = null;
                
            Plane crossMeas1Plane = CutParsingHelperUtils.GetPlaneForOpeningCenterDistanceFromSide(beamData, cut.Position, ref normalFaceToCutPosition);

            // For end cuts the helper's planes are overridden: CrossMeas1 is taken from the
            // fence-opposite plane and CrossMeas2 from the top plane.
            if (cut.Position == CutPosition.Left || cut.Position == CutPosition.Right)
            {
                crossMeas1Plane = beamData.BP.GetBoundingPlaneByPosition(CutPosition.FenceOpSide);
                normalFaceToCutPosition = beamData.BP.GetBoundingPlaneByPosition(CutPosition.TopSide);

            }

            if (crossMeas1Plane == null)
            {
                return drills;
            }

            List<List<FaceInfo>> groupedSurfaces = FaceInfo.GroupCylindricalFacesByOriginAndSize(cut.CutFaces);

            foreach (var item in groupedSurfaces)
            {
                try
                {
                // The group's first face is cast as cylindrical; if it is not, the null access
                // throws and the catch skips the group.
                CylindricalFace csylFace = item[0].F as CylindricalFace;


                XYZ centerOfOpeningOnRevitFace = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineUnbound(csylFace.Origin, csylFace.Axis), cutPositionPlane, true);
                if (centerOfOpeningOnRevitFace == null)
                {
                    continue;
                }

                // Snapping onto the plane keeps the later distances measured from the face itself.
                centerOfOpeningOnRevitFace = ProjectionUtils.PointProjectionOnPlane(cutPositionPlane, centerOfOpeningOnRevitFace);

                XYZ firstMeasPoint = ProjectionUtils.PointProjectionOnPlane(crossMeas1Plane, centerOfOpeningOnRevitFace);

                XYZ secondMesPoint = ProjectionUtils.PointProjectionOnPlane(normalFaceToCutPosition, centerOfOpeningOnRevitFace);

                if(firstMeasPoint == null)
                {
                    continue;
                }

                // The perpendicular foot on the unbound beam axis; its distance from the start
                // plane gives DistanceFromStart1.
                XYZ insPoint90 = ProjectionUtils.GetPointProjectedWith90Deg(LineUtils.MakeLineUnbound(beamData.LC_by_Solids as Line), centerOfOpeningOnRevitFace);
                if (insPoint90 == null)
                {
                    continue;
                }

                // Probe line from the center, 1000 units along the reversed plane normal, used to
                // find where the hole ends.
                XYZ p2 = centerOfOpeningOnRevitFace + cutPositionPlane.Normal.Negate() * 1000;

                Line l = LineUtils.NewLine(centerOfOpeningOnRevitFace, p2, true);

                XYZ firstcutIntersectionOnOpositeServerPlane = ProjectionUtils.PointProjectionOnPlane(opositeserverplane, centerOfOpeningOnRevitFace);

                // Default depth assumes a through opening, ending on the opposite plane.
                double holeDepth = centerOfOpeningOnRevitFace.DistanceTo(firstcutIntersectionOnOpositeServerPlane);

                bool drillsDepthednessNotDefined = true;

                // Only the group's own faces are probed: the first one that l crosses exactly once
                // sets the end point and depth.
                foreach (FaceInfo cutsurface in item)
                {
                    try
                    {
                        List<XYZ> cutD = IntersectionUtils.FindIntersectionMethod(l, cutsurface.F);
                        if (!CollectionUtils.IsNullOrEmptyIList(cutD) && cutD.Count == 1)
                        {
                            firstcutIntersectionOnOpositeServerPlane = cutD[0];
                            holeDepth = centerOfOpeningOnRevitFace.DistanceTo(cutD[0]);
                            drillsDepthednessNotDefined = false;
                            break;


                        }
                    }
                    catch
                    {

                    }
                }

                var drill = new DrillCut
                    {
                        CutData = cut,
                    };

                    // Left-end drills get +π/2 and right-end drills −π/2; the long sides leave
                    // Angle unset.
                    if (cut.Position == CutPosition.Left)
                    {
                        drill.Angle = Math.PI / 2;
                    }
                    else if (cut.Position == CutPosition.Right)
                    {
                        drill.Angle = -(Math.PI / 2);
                    }

                    drill.Type = cutType;
                    drill.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(insPoint90, beamData.BP.StartPlaneForDistance);
                    drill.CutPositionPlane = cutPositionPlane;
                    drill.crossMeasPlane1 = crossMeas1Plane;
                    drill.crossMeasPlane2 = normalFaceToCutPosition;
                    drill.CrossMeas1 = centerOfOpeningOnRevitFace.DistanceTo(firstMeasPoint);
                    // CrossMeas2 is filled only for end cuts, where the top plane was assigned
                    // above; on the long sides it is 0.
                    drill.CrossMeas2 = cut.Position == CutPosition.Left || cut.Position == CutPosition.Right ? centerOfOpeningOnRevitFace.DistanceTo(secondMesPoint) : 0;
                    drill.Depth = holeDepth;
                    drill.InsertionPoint = centerOfOpeningOnRevitFace;
                    drill.DepthPoint = firstcutIntersectionOnOpositeServerPlane;


                    // A face hit that ended the drill line makes this a RoundHole instead of a
                    // RoundOpening.
                    if (!drillsDepthednessNotDefined)
                    {
                        drill.Type = CutType.RoundHole;
                    }

                    // The radius vector's length is the radius; for a length of 6, Diameter
                    // becomes 12.
                    XYZ r = (item[0].F as CylindricalFace).get_Radius(0);
                    drill.Radius = centerOfOpeningOnRevitFace.DistanceTo(centerOfOpeningOnRevitFace + r);
                    drill.Diameter = drill.Radius * 2;
                    drills.Add(drill);
                }
                catch
                {
                }
            }
        }
        catch
        {
        }



        // Drills collected before any failure are returned as they are.
        return drills;
    }
}
