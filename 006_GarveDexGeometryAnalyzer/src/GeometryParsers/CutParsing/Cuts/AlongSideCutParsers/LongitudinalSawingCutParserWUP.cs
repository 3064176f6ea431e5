/*
 * Parses a cut face along one of a beam's four long sides into a single LongitudinalSawingCut. It
 * measures the face with FaceAnalyzerForDimensions, orients the face's length line along the left
 * plane normal, and starts that line at the end nearer the left plane. It then casts hit-test
 * lines sideways within the face from the line's start to find the bounding planes on either side.
 * The hit on the cut's own side becomes the start point and the other hit the end point, which
 * gives the depth. The angle, length, saw line and reference distances are then filled in from
 * these.
 */
using Autodesk.Revit.DB;

using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using GarveDex.GeometryAnalyzer.GeometryParsers.Cuts;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.Utilities.GenericUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.GeometryAnalyzer.Enums;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Common;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers;

public class LongitudinalSawingCutParserWUP : ICutParser
{
    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        try
        {
            if (cut == null || cut.MainFace == null)
            {
                return new ();
            }

            if (cut.Position == CutPosition.FenceOpSide || cut.Position == CutPosition.FenceSide || cut.Position == CutPosition.TableSide || cut.Position == CutPosition.TopSide)
            {
                Plane opPlane = beamM.BP.GetBoundingPlaneByPosition(cut.Position);

                Plane complimentaryPlaneL = null;
                Plane complimentaryPlaneR = null;

                // Both side planes are required; if either is missing, EmptyCut returns an empty
                // list.
                beamM.BP.FindLeftRightSidePlanesForCutPosition(cut.Position, out complimentaryPlaneL, out complimentaryPlaneR);

                if (complimentaryPlaneL == null || complimentaryPlaneR == null)
                {
                    return EmptyCut.EmptyList();
                }

                // The analyzer is turned so that length is the larger dimension. If its length
                // line then does not run along the left plane normal, it is swapped back, so the
                // cut line follows the beam axis whichever face dimension is longer.
                FaceAnalyzerForDimensions analyzer = FaceAnalyzerForDimensions.Create(cut.MainFace.F).Analyze().SwapForBiggerLength();

                Curve cutLine = analyzer.GetLengthLine();
                
                if (!cutLine.Direction().AreEqualInAnyDirection(beamM.BP.Left.Normal))
                {
                    analyzer = analyzer.Swap();
                    cutLine = analyzer.GetLengthLine();
                }

                // Reversing makes the line start at the end nearer the left plane.
                if (cutLine.DistanceTo(0, beamM.BP.Left) > cutLine.DistanceTo(1, beamM.BP.Left))
                {
                    cutLine = cutLine.CreateReversed();
                }

                Plane cfaceplane = cut.MainFace.PlaneByCenter;

                XYZ dir = cutLine.Direction();

                // sideDir is the cut direction turned a quarter turn about the face normal, so it
                // lies in the face across the cut.
                XYZ sideDir = Transform.CreateRotation(cfaceplane.Normal, Math.PI/2).OfVector(dir);

                var cutLineStartPoint = cutLine.GetEndPoint(0);
                var cutLineEndPoint = cutLine.GetEndPoint(1);


                // Each query keeps the hit point closest to the line's end point. If either
                // direction hits nothing, the result is an empty list.
                var Z = (
                    from item in beamM.BP.FindIntersectingPlanes(cutLineStartPoint.NewHitTestLine(sideDir.Negate()), false,false,true)
                    orderby item.Item3.DistanceTo(cutLineEndPoint)
                    select item).FirstOrDefault();

                var Y = (
                    from item in beamM.BP.FindIntersectingPlanes(cutLineStartPoint.NewHitTestLine(sideDir), false, false,true)
                    orderby item.Item3.DistanceTo(cutLineEndPoint)
                    
                    select item).FirstOrDefault();

                if (Y == null || Z == null)
                {
                    return new List<ICut>();
                }

                // Z must be the hit on the cut's own side; otherwise the two hits trade roles.
                if (Z.Item1 != cut.Position)
                {
                    SwapUtills.Swap(ref Z, ref Y);
                }

                var startPoint = Z.Item3;

                // Each saw line starts at a hit point and runs one cut-line length along dir.
                var secondPoint = startPoint + dir * cutLine.ApproximateLength;

                Curve sawLine = startPoint.NewLine(secondPoint);

                var endPoint = Y.Item3;

                var thirdPoint = endPoint + dir * cutLine.ApproximateLength;

                Curve endSawLine = endPoint.NewLine(thirdPoint);

                cut.Type = CutType.LongitudinalSawing;

                LongitudinalSawingCut lsc = new LongitudinalSawingCut(cut);
                lsc.Type = CutType.LongitudinalSawing;
                lsc.Position = cut.Position;

                // The angle between the side normal and the face normal, measured in the left
                // plane, is folded into the range −π/2..π/2. Example: 5π/3 exceeds 3π/2 and
                // becomes −π/3, and 2π/3 exceeds π/2 and also becomes −π/3.
                double ang = opPlane.Normal.GetAngleOnPlane(cfaceplane.Normal, beamM.BP.Left);
                if (ang > 3 * Math.PI / 2)
                {
                    ang = ang - 2 * Math.PI;
                }
                else if (ang > Math.PI / 2)
                {
                    ang = ang - Math.PI;
                }
                lsc.Angle = ang;

                lsc.Lenght = analyzer.GetLength();

                lsc.Depth = startPoint.DistanceTo(endPoint);

                lsc.InsertionPoint = startPoint;
                lsc.StartPoint = startPoint;
                lsc.EndPoint = secondPoint;
                lsc.SawLine = sawLine;

                // Distances are measured from the beam's start plane for distance and from the
                // right side plane found for this position.
                lsc.ReferenceSide_X = beamM.BP.StartPlaneForDistance;
                lsc.ReferenceSide_Y = complimentaryPlaneR;
                lsc.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(lsc.InsertionPoint, beamM.BP.StartPlaneForDistance);
                lsc.DistanceFromReferenceSide = complimentaryPlaneR.DistanceTo(lsc.InsertionPoint);

                return new List<ICut>() { lsc };
            }

        }
        catch (Exception)
        {
        }

        return new();
    }
}
