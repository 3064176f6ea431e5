/*
 * Sets start and end slope angles on vertical frame members from the horizontal members they meet,
 * for non-wall hosts. ReacalculateStartEndSlopesForRoofsFloors asks for horizontal lines with
 * bottom and top false and shafts and floorAndRoof true, then passes them to the worker. The
 * worker regenerates the document, fetches verticals including opening ones, and checks whether
 * each vertical's end points lie on a horizontal line. The first horizontal found at an end
 * decides that end's slope through GetSlopevalueFromJoiningElementV2. When no rule applies the
 * beam is left unchanged, and failures are ignored per vertical and for the whole pass.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    using GarveDex.ElementUtils;
    using GarveDex.Geometry;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
    using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
    using GarveDex.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
    using GarveDex.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
    using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
    using Autodesk.Revit.DB;
    using System.Collections.Generic;
    using System.Linq;
    using TotalFrameUtils = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrameUtils;

    public class StartEndAngleIntersectionCalculator
    {
        /// <summary>
        /// Frame whose lines are read and whose openings and nogging managers decide each slope.
        /// </summary>
        private readonly TotalFrame _totalWallFrame;
        private readonly Document _doc;

        public StartEndAngleIntersectionCalculator(TotalFrame totalWallFrame, Document doc)
        {
            _totalWallFrame = totalWallFrame;
            _doc = doc;
        }

        public void ReacalculateStartEndSlopesForRoofsFloors()
        {
            RecalculateStartEndSlopesFroRoofsAndFloors(
                _totalWallFrame.GetHorizontalLinesAndBeams(_doc, bottom: false, top: false, shafts: true, floorAndRoof: true));
        }

        void RecalculateStartEndSlopesFroRoofsAndFloors(List<LineBeamAndSegmentUID> horizontal)
        {
            try
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.Wall)
                {
                    // Done before the verticals are fetched, so their segment lines are read after
                    // regeneration.
                    DocumentRefreshUtils.RegenerateDocument(_doc);

                    var frameHostSlope = _totalWallFrame.CommonWallFrameInfo.FrameHostSlope;

                    // Opening settings are attached to the same fetch settings, so one call
                    // returns the verticals around openings as well.
                    var settings = FetchVerticalLinesAndBeamsSettings.GetAllVerticalSettings(true);

                    settings.OpeningSettings = FetchOpeningVerticalLinesAndBeamsSettings.GetAllSettings();

                    var verticals = TotalFrameUtils.GetVerticalLinesAndBeams(
                        _totalWallFrame, _doc, null, settings);

                    foreach( var vertical in verticals )
                    {
                        try
                        {
                        // End point 0 counts as the start and 1 as the end. A horizontal matches
                        // if the vertical's end point lies anywhere on it, not only at the
                        // horizontal's ends.
                        var start = vertical.SegmentLine.GetEndPoint(0);
                        var end   = vertical.SegmentLine.GetEndPoint(1);

                        var onStartHor = horizontal.FindAll(hor => hor.SegmentLine.IsPointOnCurve(start));
                        var onEndHor = horizontal.FindAll(hor => hor.SegmentLine.IsPointOnCurve(end));

                        if (onStartHor.Any())
                        {
                            // When several horizontals pass through the point, only the first in
                            // list order is used.
                            var first = onStartHor.First();

                            // At the start, top and bottom plates are skipped and leave the start
                            // angle as it was; the end side has no such check.
                            if (!first.TypeOfStud.IsTopOrBottomPlate())
                            {
                                var slopevalue = GetSlopevalueFromJoiningElementV2(first, frameHostSlope);

                                // Null means no opening or nogging rule applied, so the beam keeps
                                // its existing start angle; the end side works the same way.
                                if (slopevalue.HasValue)
                                {
                                    BeamCreator.SetSlopeAngleStart(vertical.SegmentBeam, slopevalue.Value);
                                }
                            }
                        }

                        if (onEndHor.Any())
                        {
                            var first = onEndHor.First();

                            var slopevalue = GetSlopevalueFromJoiningElementV2(first, frameHostSlope);

                            if (slopevalue.HasValue)
                            {
                                BeamCreator.SetSlopeAngleEnd(vertical.SegmentBeam, slopevalue.Value);
                            }
                        }
                        }
                        catch
                        {
                            // Ignored for this vertical; continue with the rest
                        }
                    }
                }
            }
            catch 
            {
                // Ignored 
            }
        }

        /// <summary>
        /// A rule set that covers plates too. A bottom or top plate gives 0 when its side rotates
        /// by slope and the host slope otherwise. Other members follow the opening rules, falling
        /// back to defaultSlopeValue when no opening owns the segment. Example: a top stud with
        /// topRotateBySlope true gives 0.
        /// </summary>
        private double GetSlopevalueFromJoiningElement(
            LineBeamAndSegmentUID joinsToHor, 
            bool bottomRotateBySlope, 
            bool topRotateBySlope, 
            double frameHostSlope,
            double defaultSlopeValue)
        {
            if (joinsToHor.TypeOfStud== StudType.BottomStud)
            {
                return bottomRotateBySlope ? 0 : frameHostSlope;
            }
            else if (joinsToHor.TypeOfStud == StudType.TopStud)
            {
                return topRotateBySlope ? 0 : frameHostSlope;
            }
            else
            {
                // The lookup is by segment UID, so only members that belong to an opening reach
                // the opening rules.
                var opening = FrameOpeningUtils.SearchFrameOpeningBySegmentUid(_totalWallFrame, joinsToHor.SegmentUID);

                if (opening != null)
                {
                    if (joinsToHor.TypeOfStud.IsSillLikeStud())
                    {
                        // A sill follows the host slope only when the opening reports shaft-like
                        // vertical movement for sills; otherwise it gets 0.
                        return opening.IsSillShaftLikeAndMoveVertically() ? frameHostSlope : 0;
                    }
                    else if (joinsToHor.TypeOfStud.IsHeaderLikeStud())
                    {
                        return opening.IsHeaderShaftLikeAndMoveVertically() ? frameHostSlope : 0;
                    }
                    else if(opening.OpeningInfo.IsShaftLikeOpening)
                    {
                        return frameHostSlope;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return defaultSlopeValue;
                }
            }
        }

        /// <summary>
        /// Returns null when neither an opening nor a nogging manager owns the segment, so callers
        /// can skip writing. Opening rules run first and a nogging match overrides them. Example: a
        /// segment in a nogging with RotateBySlope true gives 0 even if an opening rule gave the
        /// host slope.
        /// </summary>
        private double? GetSlopevalueFromJoiningElementV2(
            LineBeamAndSegmentUID joinsToHor,
            double frameHostSlope)
        {
            double? slope = null;

            var opening = FrameOpeningUtils.SearchFrameOpeningBySegmentUid(_totalWallFrame, joinsToHor.SegmentUID);

            if (opening != null)
            {
                if (joinsToHor.TypeOfStud.IsSillLikeStud())
                {
                    slope = opening.IsSillShaftLikeAndMoveVertically() ? frameHostSlope : 0;
                }
                else if (joinsToHor.TypeOfStud.IsHeaderLikeStud())
                {
                    slope = opening.IsHeaderShaftLikeAndMoveVertically() ? frameHostSlope : 0;
                }
                else if (opening.OpeningInfo.IsShaftLikeOpening)
                {
                    slope = frameHostSlope;
                }
                else
                {
                    slope = 0;
                }
            }

            var noggingParentHost = _totalWallFrame.NoggingManagers.FindNoggingManagerContainingSegment(joinsToHor.SegmentUID);

            if (noggingParentHost != null)
            {
                slope = noggingParentHost.Settings.Settings.RotateBySlope ? 0 : frameHostSlope;
            }
            
            return slope;
        }
    }
}
