/*
 * Turns a combined housing cut into one housing cut for each position other than Left and Right,
 * plus a longitudinal sawing cut when a slanted face is present. Calculate asks
 * cut.HostSolidData.BF for the positions that the cut faces touch and drops Left and Right. For
 * each remaining position it hands the face lying in that position plane to CalculateByGeometry,
 * which builds the depth, size, rectangular contour and reference data of a HousingCut. The
 * trimmed position list goes along too, so that a contour edge can be pulled onto a neighbouring
 * side plane when the cut also reaches that side. A face parallel to none of beamM.BP Right,
 * TopSide and FenceSide goes to LongitudinalSawingCutParserWUP, with a position chosen by
 * GetPositionByPriority.
 */
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.Enums;
using GarveDex.Geometry.Extensions;
using GarveDex.CollectionExtensions;
using GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Common;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers;
using GarveDex.GeometryAnalyzer.GeometryParsers.Cuts;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.Utilities;
using Autodesk.Revit.DB;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts
{
    public class CombinedHousingCutParserWup : ICutParser
    {
        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var resultList = new List<ICut>();

                var cutPositions = cut.HostSolidData.BF.FindCutPositions(cut.CutFaces);
                // Removing Left and Right here means no housing is built on those planes. The same
                // trimmed list is later used to decide which side planes clip a contour and to
                // pick the sawing position.
                cutPositions.RemoveAll(pos => pos == CutPosition.Left || pos == CutPosition.Right);

                foreach (var cutPosition in cutPositions)
                {
                    var positionPlane = cut.HostSolidData.BP.GetBoundingPlaneByPosition(cutPosition);

                    // Faces whose N equals the position plane's normal are ordered by the distance
                    // of their C to that plane, and the nearest one is kept. If no face matches,
                    // this position is skipped.
                    FaceInfo? face = cut.CutFaces
                                        .FindAll(fi => fi.N.AreEqual(positionPlane.Normal))
                                        .OrderBy(fi => fi.C.DistanceTo(positionPlane))
                                        .FirstOrDefault();

                    if (face != null)
                    {
                        // The new CutInfo carries only this one face, so CalculateByGeometry and
                        // the HousingCut built from it see no other face or property of the
                        // original cut.
                        var result = CalculateByGeometry(beamM, new CutInfo { CutFaces = new List<FaceInfo> { face } }, cutPosition, cutPositions);

                        if (!result.IsNullOrEmptyIList())
                        {
                            resultList.AddRange(result);
                        }
                    }
                }

                // The first face whose N is parallel, in either direction, to none of Right,
                // TopSide and FenceSide becomes the sawing face. Any further such faces are not
                // used.
                FaceInfo? faceSide = cut.CutFaces.Find(fi =>
                                                            !fi.N.AreEqualInAnyDirection(beamM.BP.Right, GeometryConfig.DefaultTolerance) &&
                                                            !fi.N.AreEqualInAnyDirection(beamM.BP.TopSide, GeometryConfig.DefaultTolerance) &&
                                                            !fi.N.AreEqualInAnyDirection(beamM.BP.FenceSide, GeometryConfig.DefaultTolerance)
                                                            );

                if (faceSide != null)
                {
                    var sawingCutParser = new LongitudinalSawingCutParserWUP();

                    CutInfo cutSawing = new CutInfo
                    {
                        CutFaces = new List<FaceInfo> { faceSide },
                        MainFace = faceSide,
                        Position = GetPositionByPriority(cutPositions),
                        Type = CutType.LongitudinalSawing
                    };

                    var sawingCutList = sawingCutParser.Calculate(beamM, cutSawing);

                    if (sawingCutList.IsNotEmpty())
                    {
                        resultList.AddRange(sawingCutList);
                    }
                }

                return resultList;
            }
            catch
            {
                // ignored
            }

            // An exception anywhere above discards all cuts built so far, including housings
            // already added, and the empty-cut list is returned instead.
            return CutTypes.EmptyCut.EmptyList();
        }

        /// <summary>
        /// Returns the first of FenceOpSide, FenceSide, TableSide and TopSide, in that order, found
        /// in positions, whatever order the list itself has. For example, {TopSide, TableSide}
        /// gives TableSide. An empty list, or one holding only other positions, gives
        /// CutPosition.None.
        /// </summary>
        private CutPosition GetPositionByPriority(List<CutPosition> positions)
        {

            var priorityPositions = new CutPosition[] { CutPosition.FenceOpSide,
                                                        CutPosition.FenceSide,
                                                        CutPosition.TableSide,
                                                        CutPosition.TopSide
            };

            foreach (var pos in priorityPositions)
            {
                if (positions.Contains(pos))
                {
                    return pos;
                }
            }

            return CutPosition.None;
        }

        /// <summary>
        /// Builds one HousingCut from the face lying on the position plane. Depth comes from
        /// CalculateDepth, length and width from the face analyzer, and the contour is a four-edge
        /// rectangle around the face's length line on the position plane. Insertion point,
        /// distances and angle are measured from StartPlaneForDistance and the right side plane.
        /// Returns the empty-cut list when the face or either side plane is not found.
        /// </summary>
        private List<ICut> CalculateByGeometry(IParsedElement beamM, CutInfo cut, CutPosition cutPosition, List<CutPosition> allPosiblePositions)
        {
            Plane cutPositionPlane = beamM.BP.GetBoundingPlaneByPosition(cutPosition);

            // The face is matched again, this time against the position plane taken from beamM.BP,
            // using IsAlmostEqualTo.
            var face = cut.CutFaces.Find(x => x.N.IsAlmostEqualTo(cutPositionPlane.Normal));

            if (face == null)
            {
                return CutTypes.EmptyCut.EmptyList();
            }

            Plane? leftPlane = null;
            Plane? rightPlane = null;

            beamM.BP.FindLeftRightSidePlanesForCutPosition(cutPosition, out leftPlane, out rightPlane);

            if (leftPlane == null || rightPlane == null)
            {
                return CutTypes.EmptyCut.EmptyList();
            }

            var posLeft = beamM.BP.FindPositionByNormal(leftPlane.Normal);
            var posRight = beamM.BP.FindPositionByNormal(rightPlane.Normal);

            // A side plane clips the contour only when its own position is also among the cut
            // positions, meaning the same combined cut reaches that side. Otherwise the contour
            // keeps its half-width offset on that side.
            var useLeftPlane = allPosiblePositions.Contains(posLeft) ? leftPlane : null;
            var useRightPlane = allPosiblePositions.Contains(posRight) ? rightPlane : null;

            var housingCut = new HousingCut(cut);
            housingCut.Position = cutPosition;
            housingCut.Type = CutType.Housing;
            housingCut.Bevel = 0;

            XYZ? floosrPoint = null; // nie wykorzystywane

            housingCut.CutDepth = CutParsingHelperUtils.CalculateDepth(cut.CutFaces, cutPositionPlane, out floosrPoint);

            // Length, width and the length line are all read from this same analyzer, which is
            // built on face F with SwapForBiggerLength applied.
            var analyzer = FaceAnalyzerForDimensions.Create(face.F).Analyze().SwapForBiggerLength();
            housingCut.CutLenght = analyzer.GetLength();
            housingCut.CutWidth = analyzer.GetWidth();

            var lengthLine = analyzer.GetLengthLine();

            // The length line is turned so that its start is the end nearer beamM.BP.Left. For
            // example, with end distances of 300 and 20 it is reversed. That nearer end later
            // becomes the insertion point.
            if (lengthLine.DistanceTo(0, beamM.BP.Left) > lengthLine.DistanceTo(1, beamM.BP.Left))
            {
                lengthLine = lengthLine.CreateReversed();
            }

            var dir = lengthLine.Direction();

            // Rotating the length direction by 90 degrees about the position plane normal gives a
            // direction across the housing within that plane. negYAxis is the opposite side.
            var xAxisDir = Transform.CreateRotation(cutPositionPlane.Normal, Math.PI / 2).OfVector(dir);

            // Only the line is projected onto the position plane. The insertion point is later
            // taken from the unprojected lengthLine.
            var projLine = cutPositionPlane.Project(lengthLine);

            var p1 = projLine.GetEndPoint(0);
            var p2 = projLine.GetEndPoint(1);

            var negYAxis = xAxisDir.Negate();

            // The corners sit half the width to each side of the projected line. With a width of
            // 40, P1 and P2 lie 20 along negYAxis from its ends, and P3 and P4 lie 20 along
            // xAxisDir.
            var contourP1 = p1 + negYAxis * housingCut.CutWidth / 2;
            var contourP2 = p2 + negYAxis * housingCut.CutWidth / 2;
            var contourP3 = p2 + xAxisDir * housingCut.CutWidth / 2;
            var contourP4 = p1 + xAxisDir * housingCut.CutWidth / 2;

            // When a side plane in use faces the same way as an offset direction, the two corners
            // on that side are projected onto it, so that edge lies on the side plane rather than
            // at half the width. The right plane is checked after the left one, so it has the last
            // word if both match.
            if (useLeftPlane != null)
            {
                if (useLeftPlane.Normal.AreEqual(negYAxis))
                {
                    contourP1 = useLeftPlane.Project(contourP1);
                    contourP2 = useLeftPlane.Project(contourP2);
                }

                if (useLeftPlane.Normal.AreEqual(xAxisDir))
                {
                    contourP4 = useLeftPlane.Project(contourP4);
                    contourP3 = useLeftPlane.Project(contourP3);
                }
            }

            if (useRightPlane != null)
            {
                if (useRightPlane.Normal.AreEqual(negYAxis))
                {
                    contourP1 = useRightPlane.Project(contourP1);
                    contourP2 = useRightPlane.Project(contourP2);
                }

                if (useRightPlane.Normal.AreEqual(xAxisDir))
                {
                    contourP4 = useRightPlane.Project(contourP4);
                    contourP3 = useRightPlane.Project(contourP3);
                }
            }

            // The edges run P1, P2, P3, P4 and back to P1, so the four lines form one closed loop.
            var crv1 = contourP1.NewLine(contourP2);
            var crv2 = contourP2.NewLine(contourP3);
            var crv3 = contourP3.NewLine(contourP4);
            var crv4 = contourP4.NewLine(contourP1);

            var contourList = new List<Curve> { crv1, crv2, crv3, crv4 };

            housingCut.SetHousingContourOnCutPositionPlane(contourList);

            housingCut.InsertionPoint = lengthLine.EndPoint(0);
            housingCut.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(housingCut.InsertionPoint, beamM.BP.StartPlaneForDistance);
            // This distance is measured from rightPlane even when that plane was not used to clip
            // the contour.
            housingCut.DistanceFromReferenceSide = rightPlane.DistanceTo(housingCut.InsertionPoint);

            housingCut.ReferenceSide_X = beamM.BP.StartPlaneForDistance;
            housingCut.ReferenceSide_Y = rightPlane;
            // The angle is computed by GetAngleOnPlane between the Right normal and the length
            // direction, about the position plane normal.
            housingCut.Angle = beamM.BP.Right.Normal.GetAngleOnPlane(lengthLine.Direction(), cutPositionPlane.Normal);

            return new List<ICut> { housingCut };
        }


    }
}
