/*
 * Trims profile segments where they meet frame openings and links each such piece to the uncut
 * segment it lies on. FillUncutInfo matches every uncut segment with the left and right segments
 * that lie on its line and copies side, node IDs, length and pitch onto the uncut segment. It then
 * moves any cut end that falls strictly inside the uncut span away from the nearest opening on
 * that side. The distance moved is the opening's side offset plus a width taken from
 * joined-opening trimmer settings or from the framing beside the opening. The static helpers
 * choose the uncut segment's side and end nodes, and SetSegmentSlopedFaceInfo copies sloped-face
 * join settings onto segments by curve.
 */
using System;
using System.Collections.Generic;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.Analyzers;
using GarveDex.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane;
using System.Linq;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// Holds the plane, frame, host and core-layer data shared by the profile calculations, and
    /// provides the uncut-segment and opening-trim steps that derived calculators call.
    /// </summary>
    public class ProfileModelCalculatorBase
    {
        /// <summary>
        /// Its LeftToRight axis is the horizontal measure for opening offsets and widths, and it is
        /// passed to WidthParameterDrivesOpeningSize.
        /// </summary>
        protected FrameDatumPlane DatumPlane;
        /// <summary>
        /// Set from the constructor's profileCenterPoint argument.
        /// </summary>
        protected XYZ ProfileTopCenterPoint;
        protected readonly TotalFrame _frame;
        protected readonly FramingHost _frameHost;

        /// <summary>
        /// Core layer width passed to the trimmer's pass-through distance query when an opening
        /// belongs to a joined opening.
        /// </summary>
        private readonly double _coreLayerWidth;
        /// <summary>
        /// Lookup of profile curves that join a sloped face; when null, SetSegmentSlopedFaceInfo
        /// copies nothing.
        /// </summary>
        private ProfileEdgeCurvesWithSlopedFaceInfo _profileCurvesWithJoinedSlopedFaceInfo;

        /// <summary>
        /// Core compound-structure layer data kept for derived classes.
        /// </summary>
        protected readonly CompoundStructureLayerInfo _coreLayerInfo;

        /// <summary>
        /// Public switch that defaults to true.
        /// </summary>
        public bool UseCenterAnSplitToLeftRightSegmnetGroups = true;

        /// <summary>
        /// Only stores the arguments; no geometry is computed until a derived class calls the
        /// protected methods.
        /// </summary>
        public ProfileModelCalculatorBase(FrameDatumPlane datumPlane, XYZ profileCenterPoint,
            TotalFrame frame, FramingHost frameHost, double coreLayerWidth,
            ProfileEdgeCurvesWithSlopedFaceInfo profileCurvesWithJoinedSlopedFaceInfo,
            CompoundStructureLayerInfo coreLayerInfo)
        {
            _profileCurvesWithJoinedSlopedFaceInfo = profileCurvesWithJoinedSlopedFaceInfo;
            DatumPlane = datumPlane;
            ProfileTopCenterPoint = profileCenterPoint;
            _frame = frame;
            _frameHost = frameHost;

            _coreLayerWidth = coreLayerWidth;

            _coreLayerInfo = coreLayerInfo;
        }

        /// <summary>
        /// For each uncut segment, gathers the left segments, then the right segments in reverse
        /// order, whose lines equal or fall within the uncut line. A lone piece equal to the whole
        /// uncut line is left as it is. Otherwise the pieces are linked to the uncut segment and
        /// each piece end lying inside the uncut span is pulled back from the nearest opening.
        /// Segments and nodes are changed in place; the two trailing bool parameters are not read
        /// here.
        /// </summary>
        protected void FillUncutInfo<T,Y>(Document doc, List<FrameOpening> frameOpenings, List<T> uncutSegments, List<T> leftSegments, List<T> rightSegments,
            List<Y> profileNodes, bool prioritizeCorrectBehaviourForDifferentHorSlopedOffsets,
            bool isProfileRecaclulatedBecauseOfDifferentOffsetsOrRotateBySlope) where T : ProfileSegment where Y: ProfileNode
        {
            // Any exception raised outside the per-cut handler stops processing of all remaining
            // uncut segments without reporting.
            try
            {
                foreach (T uncut in uncutSegments)
                {
                    Line uncutLine = uncut.ProfileCurve.GetLine();

                    List<T> segmentCuts = new List<T>();
                    // Keeps every left segment whose line equals or is a subset of the uncut line,
                    // so one uncut segment can collect several pieces split by openings.
                    segmentCuts.AddRange(leftSegments?.FindAll(x =>
                        x.ProfileCurve.GetLine().IsEqualOrSubset(uncutLine)));

                    List<T> segments = rightSegments?.FindAll(x =>
                        x.ProfileCurve.GetLine().IsEqualOrSubset(uncutLine));
                    // Right matches are reversed before being appended, so the combined list runs
                    // left matches first and then right matches in reverse order. The first and
                    // last entries later supply the uncut segment's end nodes.
                    segments.Reverse();

                    segmentCuts.AddRange(segments);

                    if (segmentCuts.Count > 0)
                    {
                        // Joined openings are expanded into their single openings, so the
                        // nearest-opening search below measures against each opening's own
                        // location point.
                        List<FrameOpening> frameModelOpenings =
                            frameOpenings.SelectMany(x => x.GetSingleFrameOpenings(false)).ToList();

                        // One matching piece that equals the uncut line in either direction means
                        // no opening split it, so nothing is linked or trimmed; two or more
                        // pieces, or one shorter piece, go on.
                        if (segmentCuts.Count != 1 || !uncutLine.AreEqualInAnyDirection(segmentCuts[0].ProfileCurve.GetLine()))
                        {
                            SetUncutSegmentSide<T,Y>(uncut, segmentCuts);
                            // Only the first piece is flagged to place the uncut segment, while
                            // every piece gets a reference back to it.
                            segmentCuts[0].PlaceUncutSegment = true;

                            segmentCuts.ForEach(x => x.UnCutSegment = uncut);

                            SetUncutProfileNodes<T,Y>(uncut, segmentCuts, profileNodes);

                            // The uncut segment takes its length from its own line but its pitch
                            // values from the first piece, which lies on the same line.
                            uncut.Length = uncutLine.ApproximateLength;
                            uncut.Pitch = segmentCuts[0].Pitch;
                            uncut.PitchOnZPlane = segmentCuts[0].PitchOnZPlane;

                            // These uncut endpoints are the reference for deciding which cut ends
                            // were created by an opening.
                            XYZ end0 = CurveUtils.GetEndPoint(uncutLine, 0);
                            XYZ end1 = CurveUtils.GetEndPoint(uncutLine, 1);
                            XYZ directionVector = end0.GetVector(end1);

                            // Without openings the pieces stay linked to the uncut segment but
                            // keep their original ends.
                            if (frameModelOpenings != null && frameModelOpenings.Count > 0)
                            {
                                foreach (T cut in segmentCuts)
                                {
                                    // A failure on one piece is swallowed, leaving that piece
                                    // partly or wholly untrimmed, and the loop moves to the next
                                    // piece.
                                    try
                                    {
                                        XYZ cutStart = cut.ProfileCurve.GetStartPoint();
                                        XYZ cutEnd = cut.ProfileCurve.GetEndPoint();
                                        directionVector = cut.ProfileCurve.GetVector();

                                        // A cut end that coincides with neither uncut endpoint
                                        // lies inside the span, so an opening split the line
                                        // there. For example, uncut 0–10 with pieces 0–4 and 6–10
                                        // gives piece 0–4 an inside end at 4 and piece 6–10 an
                                        // inside start at 6.
                                        bool isStartPointInside = !PointUtils.IsTwoPointsEqual(cutStart, end0) && !PointUtils.IsTwoPointsEqual(cutStart, end1);
                                        bool isEndPointInside = !PointUtils.IsTwoPointsEqual(cutEnd, end0) && !PointUtils.IsTwoPointsEqual(cutEnd, end1);

                                        if (isStartPointInside) //is inside cut
                                        {
                                            // Takes the nearest opening whose location point lies
                                            // on the -LeftToRight side of the cut start, or
                                            // exactly at it. That is the opening just before the
                                            // piece's start.
                                            FrameOpening opening =
                                                frameModelOpenings
                                                    .OrderBy(x => x.OpeningInfo.LocationPoint.GetXYZ().DistanceTo(cutStart))
                                                    .FirstOrDefault(op =>
                                                    {
                                                        XYZ toOpening = cutStart.GetVector(op.OpeningInfo.LocationPoint.GetXYZ());
                                                        return toOpening.IsVectorPointingToSide(_frameHost.Fv.LeftToRight.Negate())
                                                               || toOpening.IsZero();
                                                    });

                                            // If no opening lies on that side, the nearest opening
                                            // in any direction is used.
                                            if (opening == null)
                                            {
                                                opening = frameModelOpenings
                                                    .OrderBy(x => x.OpeningInfo.LocationPoint.GetXYZ().DistanceTo(cutStart))
                                                    .FirstOrDefault();
                                            }

                                            XYZ vector = opening.OpeningInfo.LocationPoint.GetXYZ().GetVector(cutStart);
                                            // The start is moved along the cut's own direction,
                                            // captured before this piece was trimmed.
                                            vector = directionVector;

                                            double flangeWidth = 0;
                                            var distanceFromHoleToAxis = 0d;
                                            // Starts from the opening's right offset, which the
                                            // trimmer settings below can reset to zero.
                                            var rightOffset = opening.OpeningInfo.OffsetInfo.RightOffset;

                                            // Finds the joined opening that contains this opening,
                                            // if any; only then do the in-between trimmer settings
                                            // apply.
                                            FrameOpening inBetweenOpenings = frameOpenings.Find(x =>
                                                x.IsJoinedOpening() &&
                                                x.JoinedOpening.OpeningsInJoin.Any(y => y.IsEqualOpenings(opening)));

                                            if (inBetweenOpenings != null)
                                            {
                                                try
                                                {
                                                    InBetweenBase iBetween = new InBetweenBase(_frameHost, _frame, _frameHost.Fv);
                                                    List<InBetweenVerticalOpeningJoin> inBetweens = iBetween.GetInBetweens(inBetweenOpenings.JoinedOpening, false);
                                                    // At the start of a piece the opening sits on the
                                                    // left of the in-between connection, so the match is
                                                    // on its Left item.
                                                    var inBetween = inBetweens.Find(x => x.InBetween.Left.Item == opening.OpeningInfo.OpeningUID);

                                                    if (inBetween != null)
                                                    {
                                                        // When this call returns false, the move uses its
                                                        // out values: hole distance plus hole width, with
                                                        // the pass-through width as the flange.
                                                        if (!inBetween.Config.Trimmer.GetPassThroughDistanceBottom(_frameHost.Fv, inBetween, _frameHost.Document, _frame.CommonWallFrameInfo.ToolsSettings, _coreLayerWidth,
                                                            out var holeDistance, out var holeWidth, out var passThroughWidth,
                                                            out TwoElementsConnectionType connType, true, isEditing: true))
                                                        {
                                                            distanceFromHoleToAxis = holeDistance + holeWidth;
                                                            flangeWidth = passThroughWidth;
                                                        }
                                                        else
                                                        {
                                                            // If the opening is the rightmost door in the join,
                                                            // the flange is the width of the innermost framing
                                                            // at the opening's bottom right, and the move is
                                                            // half of it.
                                                            if (IsMostDoorOnSide(inBetweenOpenings.JoinedOpening, opening, FrameSide.Right))
                                                            {
                                                                flangeWidth = opening.GetMostInsideElementsWidthAtBottom(doc, FrameSide.Right, _frame);
                                                                distanceFromHoleToAxis = flangeWidth / 2;
                                                            }
                                                            else
                                                            {
                                                                try
                                                                {
                                                                    // Otherwise the first item side width of the bottom
                                                                    // trimmer's double-position join is used. For
                                                                    // example, a width of 0.3 gives a flange of 0.3 and
                                                                    // a move of 0.15; a null result or an exception
                                                                    // leaves both at zero.
                                                                    double? betweenDis = inBetween.Config.BottomTrimmer.DoublePositionJoin
                                                                        .GetFirstItemSideWidth(doc, _frame.GetCurrentLayerWidth());
                                                                    if (betweenDis != null)
                                                                    {
                                                                        distanceFromHoleToAxis = (double) betweenDis / 2;
                                                                        flangeWidth = (double) betweenDis;
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                    
                                                                }
                                                            }
                                                        }

                                                        // Trimmers that exclude opening side offsets move
                                                        // the end only by the framing distance.
                                                        if (!inBetween.Config.Trimmer.IncludeOpeningSideOffsets)
                                                        {
                                                            rightOffset = 0;
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                    
                                                }
                                            }
                                            else
                                            {
                                                // A stand-alone opening uses half the width of its
                                                // innermost bottom-right framing, so the piece ends
                                                // at that framing's axis.
                                                flangeWidth = opening.GetMostInsideElementsWidthAtBottom(doc, FrameSide.Right,
                                                    _frame);
                                                distanceFromHoleToAxis = flangeWidth / 2;
                                            }

                                            // The piece's left node gets DLR zero, and the start
                                            // slope is taken from the piece direction against the
                                            // frame's FrameV.
                                            Y node = profileNodes.Find(x => x.UID == cut.LeftNodeUID);
                                            if (node != null)
                                            {
                                                node.DLR = 0;
                                                cut.SlopeP0 =
                                                    BeamCreator.GetSlope(cut.ProfileCurve.GetVector(), _frame.CommonWallFrameInfo.FrameV, true);
                                            }

                                            // When the width parameter drives the opening size,
                                            // the move is measured from the opening's right edge
                                            // instead of from the original cut start.
                                            if (opening.OpeningInfo.WidthParameterDrivesOpeningSize(DatumPlane))
                                            {
                                                //cutStart - edge pont
                                                XYZ openingProjectionOnCurve =
                                                    ProjectionUtils.PointProjectionOnPlane(Plane.CreateByNormalAndOrigin(_frameHost.Fv.Normal, cutStart),
                                                        opening.OpeningInfo.LocationPoint.GetXYZ());

                                                // The plane contains the cut line and the wall
                                                // normal, so any vertical line meets it at a point
                                                // on the piece's line.
                                                Plane splitPlane = Plane.CreateByNormalAndOrigin(cut.ProfileCurve.GetVector().CrossProduct(_frameHost.Fv.Normal), cutStart);

                                                // The right edge lies half the opening width along
                                                // LeftToRight from the opening location projected
                                                // onto the wall plane through the cut start. For
                                                // example, a width of 0.9 puts it 0.45 to the right.
                                                XYZ rightEdgePoint = openingProjectionOnCurve + DatumPlane.LeftToRight *opening.OpeningInfo.Width / 2;
                                                // A vertical (BottomToTop) line through that edge
                                                // point is intersected with the split plane, which
                                                // lifts the edge onto a sloped piece.
                                                rightEdgePoint = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineUnbound(rightEdgePoint, _frameHost.Fv.BottomToTop), splitPlane, true);

                                                cutStart = rightEdgePoint;
                                            }

                                            // The offset plus distance is a length along
                                            // LeftToRight. It is converted against the cut
                                            // direction before scaling the vector. For example, an
                                            // offset of 0.1 and a distance of 0.15 give 0.25 along
                                            // LeftToRight.
                                            XYZ point =
                                                cutStart + vector * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                                    rightOffset + distanceFromHoleToAxis, DatumPlane.LeftToRight, vector);
                                            Line newLine = LineUtils.NewLineBound(point, cutEnd);

                                            cut.ProfileCurve.SetCurve(newLine);
                                            // The trimmed start is kept so that an end trim later
                                            // on the same piece builds its line from the new
                                            // start.
                                            cutStart = point;

                                            cut.StartIsCuttedByOpening = true;
                                            cut.StartIsCuttedFlange = flangeWidth;
                                            
                                            // For a bottom uncut segment whose opening has no
                                            // valid bottom side, the uncut segment is cut back to
                                            // start at the same point, and its length is
                                            // recomputed.
                                            if (!opening.OpeningInfo.IsOpeningBottomSideValid() && uncut is BottomProfileSegment)
                                            {
                                                uncut.ProfileCurve.SetCurve(LineUtils.NewLineBound(cutStart, uncut.ProfileCurve.GetEndPoint()));
                                                uncut.Length = uncut.ProfileCurve.GetCurve().ApproximateLength;
                                            }

                                            // The new start is recorded as a left-end lengthening
                                            // along LeftToRight, marked as extended by other
                                            // elements.
                                            cut.LeftLengthen = new EndLengthen(_frameHost.Fv.LeftToRight, point,
                                                EndLengthenType.ExternallyLengthenedByOtherElements);
                                        }

                                        // Mirror of the start case: the opening lies on the
                                        // LeftToRight side of the cut end, its left offset is
                                        // used, and the in-between is matched on its Right item.
                                        if (isEndPointInside) //is inside cut
                                        {
                                            // Takes the nearest opening whose location point lies
                                            // on the LeftToRight side of the cut end, or exactly
                                            // at it.
                                            FrameOpening opening = frameModelOpenings
                                                .OrderBy(x => x.OpeningInfo.LocationPoint.GetXYZ().DistanceTo(cutEnd))
                                                .FirstOrDefault(op =>
                                                {
                                                    XYZ toOpening = cutEnd.GetVector(op.OpeningInfo.LocationPoint.GetXYZ());
                                                    return toOpening.IsVectorPointingToSide(_frameHost.Fv.LeftToRight)
                                                            || toOpening.IsZero();
                                                });

                                            if (opening == null)
                                            {
                                                opening = frameModelOpenings
                                                    .OrderBy(x => x.OpeningInfo.LocationPoint.GetXYZ().DistanceTo(cutEnd))
                                                    .FirstOrDefault();
                                            }

                                            double flangeWidth = 0;
                                            var distanceFromHoleToAxis = 0d;
                                            // Starts from the opening's left offset, which the
                                            // trimmer settings below can reset to zero.
                                            var leftOffset = opening.OpeningInfo.OffsetInfo.LeftOffset;

                                            FrameOpening inBetweenOpenings = frameOpenings.Find(x =>
                                                x.IsJoinedOpening() &&
                                                x.JoinedOpening.OpeningsInJoin.Any(y => y.IsEqualOpenings(opening)));

                                            if (inBetweenOpenings != null)
                                            {
                                                try
                                                {
                                                    InBetweenBase iBetween = new InBetweenBase(_frameHost, _frame, _frameHost.Fv);
                                                    List<InBetweenVerticalOpeningJoin> inBetweens = iBetween.GetInBetweens(inBetweenOpenings.JoinedOpening, false);
                                                    // At the end of a piece the opening sits on the
                                                    // right of the in-between connection.
                                                    var inBetween = inBetweens.Find(x => x.InBetween.Right.Item == opening.OpeningInfo.OpeningUID);

                                                    if (inBetween != null)
                                                    {
                                                        // Same query as the start case, but with the side
                                                        // flag false.
                                                        if (!inBetween.Config.Trimmer.GetPassThroughDistanceBottom(_frameHost.Fv, inBetween, _frameHost.Document, _frame.CommonWallFrameInfo.ToolsSettings, _coreLayerWidth,
                                                            out var holeDistance, out var holeWidth, out var passThroughWidth,
                                                            out TwoElementsConnectionType connType, false,
                                                            isEditing: true))
                                                        {
                                                            distanceFromHoleToAxis = holeDistance + holeWidth;
                                                            flangeWidth = passThroughWidth;
                                                        }
                                                        else
                                                        {
                                                            // Here the check is for the leftmost door in the
                                                            // join, with the innermost framing measured at the
                                                            // bottom left.
                                                            if (IsMostDoorOnSide(inBetweenOpenings.JoinedOpening, opening, FrameSide.Left))
                                                            {
                                                                flangeWidth = opening.GetMostInsideElementsWidthAtBottom(doc, FrameSide.Left, _frame);
                                                                distanceFromHoleToAxis = flangeWidth / 2;
                                                            }
                                                            else
                                                            {
                                                                try
                                                                {
                                                                    double? betweenDis = inBetween.Config.BottomTrimmer.DoublePositionJoin
                                                                        .GetFirstItemSideWidth(doc, _frame.GetCurrentLayerWidth());
                                                                    if (betweenDis != null)
                                                                    {
                                                                        distanceFromHoleToAxis = (double)betweenDis / 2;
                                                                        flangeWidth = (double)betweenDis;
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                    
                                                                }
                                                            }
                                                        }

                                                        if (!inBetween.Config.Trimmer.IncludeOpeningSideOffsets)
                                                        {
                                                            leftOffset = 0;
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                    
                                                }
                                            }
                                            else
                                            {
                                                flangeWidth = opening.GetMostInsideElementsWidthAtBottom(doc, FrameSide.Left, _frame);
                                                distanceFromHoleToAxis = flangeWidth / 2;
                                            }

                                            // The move direction is the cut direction or its
                                            // reverse, whichever agrees with the vector from the
                                            // opening location to the piece's start. This points
                                            // the move back toward the piece's start.
                                            XYZ vector = opening.OpeningInfo.LocationPoint.GetXYZ().GetVector(cutStart);

                                            if (vector.IsVectorPointingToSide(directionVector))
                                            {
                                                vector = directionVector;
                                            }
                                            else
                                            {
                                                vector = directionVector.Negate();
                                            }

                                            // The right node gets DLR zero, and the end slope is
                                            // recomputed from the piece direction.
                                            Y node = profileNodes.Find(x => x.UID == cut.RightNodeUID);
                                            if (node != null)
                                            {
                                                node.DLR = 0;
                                                cut.SlopeP1 = BeamCreator.GetSlope(cut.ProfileCurve.GetVector(),
                                                    _frame.CommonWallFrameInfo.FrameV, true);
                                            }

                                            // When the width parameter drives the opening size,
                                            // the move is measured from the opening's left edge.
                                            if (opening.OpeningInfo.WidthParameterDrivesOpeningSize(DatumPlane))
                                            {
                                                XYZ openingProjectionOnCurve =
                                                    ProjectionUtils.PointProjectionOnPlane(Plane.CreateByNormalAndOrigin(_frameHost.Fv.Normal, cutEnd),
                                                        opening.OpeningInfo.LocationPoint.GetXYZ());

                                                Plane splitPlane = Plane.CreateByNormalAndOrigin(cut.ProfileCurve.GetVector().CrossProduct(_frameHost.Fv.Normal), cutEnd);

                                                // The edge lies half the opening width toward
                                                // -LeftToRight from the projected location, and is
                                                // then lifted onto the piece's line by the split
                                                // plane.
                                                XYZ rightEdgePoint = openingProjectionOnCurve + DatumPlane.LeftToRight.Negate() *opening.OpeningInfo.Width / 2;
                                                rightEdgePoint = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineUnbound(rightEdgePoint, _frameHost.Fv.BottomToTop), splitPlane, true);

                                                cutEnd = rightEdgePoint;
                                            }

                                            // Same conversion as at the start: the horizontal
                                            // offset plus distance becomes the length moved along
                                            // the chosen direction.
                                            XYZ point =
                                                cutEnd + vector * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                                    leftOffset + distanceFromHoleToAxis,
                                                    DatumPlane.LeftToRight,
                                                    vector);
                                            // The line is built from cutStart, which already holds
                                            // the trimmed start if the start was moved above. This
                                            // keeps both trims when a piece lies between two
                                            // openings.
                                            var newLine = LineUtils.NewLineBound(cutStart, point);

                                            cut.ProfileCurve.SetCurve(newLine);
                                            cut.EndIsCuttedByOpening = true;
                                            cut.EndIsCuttedByFlange = flangeWidth;
                                            
                                            // For a bottom uncut segment whose opening has no
                                            // valid bottom side, the uncut segment is cut back to
                                            // end at the same point.
                                            if (!opening.OpeningInfo.IsOpeningBottomSideValid()&&uncut is BottomProfileSegment)
                                            {
                                                uncut.ProfileCurve.SetCurve(LineUtils.NewLineBound(uncut.ProfileCurve.GetStartPoint(),
                                                    point));
                                                uncut.Length = uncut.ProfileCurve.GetCurve().ApproximateLength;
                                            }

                                            // The new end is recorded as a right-end lengthening.
                                            cut.RightLengthen = new EndLengthen(_frameHost.Fv.LeftToRight, point,
                                                EndLengthenType.ExternallyLengthenedByOtherElements);
                                        }

                                        // Length is refreshed after both possible trims, so it
                                        // matches the final curve.
                                        cut.Length = cut.ProfileCurve.GetLength();
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only when the given opening is the first door (Left) or last door (Right)
        /// of the join's openings in list order. A null join list, null opening, or join without
        /// doors gives false.
        /// </summary>
        private static bool IsMostDoorOnSide(JoinedFrameOpening joinedOpening, FrameOpening opening, FrameSide side)
        {
            if (joinedOpening?.OpeningsInJoin == null || opening == null)
                return false;

            FrameOpening doorOpening;

            if (side == FrameSide.Left)
            {
                // The left side takes the first door in OpeningsInJoin order.
                doorOpening = joinedOpening.OpeningsInJoin.FirstOrDefault(x => x.OpeningInfo.IsDoor);
            }
            else
            {
                // The right side takes the last door in that order.
                doorOpening = joinedOpening.OpeningsInJoin.LastOrDefault(x => x.OpeningInfo.IsDoor);
            }

            if (doorOpening == null)
                return false;

            return doorOpening.IsEqualOpenings(opening);
        }


        /// <summary>
        /// When the pieces lie on both sides, the uncut segment takes Left if a left piece is
        /// numbered 0, otherwise Right if a right piece is numbered 0, otherwise Left. When all
        /// pieces share one side, it takes the last piece's side. The list must be non-empty for
        /// the single-side branch.
        /// </summary>
        public static void SetUncutSegmentSide<T, Y>(T uncut, List<T> segmentCuts) where T : ProfileSegment where Y : ProfileNode
        {
            // Counts the distinct sides among the pieces. For example, pieces on Left, Left and
            // Right give two distinct sides.
            if (segmentCuts
                    .Select(x => x.Side)
                    .Distinct()
                    .Count() > 1)
            {
                bool foundLeft =
                    segmentCuts.Find(x => x.Side == FrameSide.Left && x.Number == 0) != null;
                bool foundRight =
                    segmentCuts.Find(x => x.Side == FrameSide.Right && x.Number == 0) !=
                    null;

                if (foundLeft)
                {
                    uncut.Side = FrameSide.Left;
                }
                else
                {
                    if (foundRight)
                    {
                        uncut.Side = FrameSide.Right;
                    }
                    else
                    {
                        uncut.Side = FrameSide.Left;
                    }
                }
            }
            else
            {
                uncut.Side = segmentCuts.Last().Side;
            }
        }

        /// <summary>
        /// Sets the left node first and then the right node. Each is taken from the outer pieces of
        /// segmentCuts, or from the node list when there are no pieces.
        /// </summary>
        public static void SetUncutProfileNodes<T, Y>(T uncut, List<T> segmentCuts, List<Y> profileNodes)
            where T : ProfileSegment where Y : ProfileNode
        {
            SetUncutLeftProfileNode<T, Y>(uncut, segmentCuts, profileNodes);
            SetUncutRightProfileNode<T, Y>(uncut, segmentCuts, profileNodes);
        }

        /// <summary>
        /// The last piece's right node becomes the uncut segment's right node, since FillUncutInfo
        /// places the reversed right matches at the end of the list.
        /// </summary>
        public static void SetUncutRightProfileNode<T, Y>(T uncut, List<T> segmentCuts, List<Y> profileNodes)
            where T : ProfileSegment where Y : ProfileNode
        {
            try
            {
                if (segmentCuts.Any())
                {
                    uncut.RightNodeUID = segmentCuts.Last().RightNodeUID;
                }
                else
                {
                    // With no pieces the last profile node is used. An empty node list throws
                    // inside the try, and the UID stays unchanged.
                    uncut.RightNodeUID = profileNodes.Last().UID;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The first piece's left node becomes the uncut segment's left node; with no pieces, the
        /// first profile node is used.
        /// </summary>
        public static void SetUncutLeftProfileNode<T, Y>(T uncut, List<T> segmentCuts, List<Y> profileNodes)
            where T : ProfileSegment where Y : ProfileNode
        {
            try
            {
                if (segmentCuts.Any())
                {
                    uncut.LeftNodeUID = segmentCuts.First().LeftNodeUID;
                }
                else
                {
                    uncut.LeftNodeUID = profileNodes.First().UID;
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Copies the join angle and face normal settings, under the same keys, from the stored
        /// sloped-face info onto each segment whose curve it finds there. Segments without a match
        /// keep their settings.
        /// </summary>
        protected void SetSegmentSlopedFaceInfo<T>(List<T> profileCurves)
            where T : ProfileSegment
        {
            try
            {
                foreach (T segment in profileCurves)
                {
                    // When no sloped-face info was supplied, the loop changes nothing.
                    if (_profileCurvesWithJoinedSlopedFaceInfo != null)
                    {
                        var curveAndParams =
                            _profileCurvesWithJoinedSlopedFaceInfo.FindByCurve(segment.ProfileCurve.GetCurve());

                        // Each setting is copied only if it is present, so a curve can receive the
                        // angle without the normal. An exception stops the loop, and segments
                        // already handled keep their copied values.
                        if (curveAndParams != null && curveAndParams.GetSetting<double>("ThisProfileCurveJoinsToSlopedFaceAtAngle", out double joinAngle))
                        {
                            segment.SetSetting<double>("ThisProfileCurveJoinsToSlopedFaceAtAngle", joinAngle);
                        }

                        if (curveAndParams != null && curveAndParams.GetSetting<SerializableXYZ>("ThisProfileCurveJoinsToSlopedFaceWithNormal", out SerializableXYZ joinNormal))
                        {
                            segment.SetSetting<SerializableXYZ>("ThisProfileCurveJoinsToSlopedFaceWithNormal", joinNormal);
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
