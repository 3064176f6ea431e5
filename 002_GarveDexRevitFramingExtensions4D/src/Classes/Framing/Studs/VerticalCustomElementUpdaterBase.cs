/*
 * Places and updates the framing beams of a vertical frame segment from a custom connection
 * definition. UpdateVertical sizes the segment's beam slots to the definition's total beam count
 * and gets item placements from CustomJoinAnalyzer. For each item it builds an insert line from
 * the segment centre line and applies stud move settings, top/bottom limits and slope-based
 * recalculation. It then moves the existing beam, creates a new one or removes it. The
 * line-building, checking and beam-creating steps are virtual members whose base versions return
 * null or true without computing anything.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public class VerticalCustomElementUpdaterBase
    {
        protected readonly WallFramingManager _frameManager;
        protected readonly CustomConnectionBase _connection;
        protected readonly Document _doc;
        /// <summary>
        /// Recalculates insert lines shifted along Y so they follow the top and bottom segments;
        /// created once per updater from the frame manager.
        /// </summary>
        private RotateBySlopeAndPushToSideReCalculator _topBottomRotateBySlopeCalculator;

        public VerticalCustomElementUpdaterBase(WallFramingManager frameManager, CustomConnectionBase block)
        {
            _frameManager = frameManager;
            _connection = block;
            _doc = _frameManager.FrameHost.Document;
            _topBottomRotateBySlopeCalculator = new RotateBySlopeAndPushToSideReCalculator(frameManager);
        }

        /// <summary>
        /// Returns at once for a null segment or profile curve; any exception inside is caught and
        /// ignored, so beams handled before it keep their new state.
        /// </summary>
        public void UpdateVertical(VerticalFrameSegment segment)
        {
            try
            {
                if (segment?.ProfileCurve == null)
                {
                    return;
                }

                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment.ProfileCurve, _connection.Definition.GetTotalBeamCount(), _doc);

                List<CustomJoinItemAnalyzed> items = GetItemsToPlace(_doc);
                if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams == null)
                {
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
                }

                IInsertLineData segmentCenterLine = GetSegmentCenterLine(segment);
                // count is the item's index into FramingBeams and is advanced on every path,
                // including skips and removals, so item n always pairs with the nth beam slot.
                int count = 0;
                foreach (CustomJoinItemAnalyzed item in items)
                {
                    FramingBeam fb = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[count];

                    FamilyInstance beam = fb.GetBeam(_doc) as FamilyInstance;

                    // A beam removed by its delete setting, or a locked beam, is left untouched
                    // and its slot skipped.
                    bool beamDeletedByDeleteSetting = DeleteStudService.DeleteStudIfHasDeleteSetting(fb, _doc, segment.ProfileCurve, true);

                    if (beamDeletedByDeleteSetting || BeamCreator.IsBeamLocked(beam))
                    {

                        count++;
                        continue;
                    }


                    // The line is shifted by TranslationFromZeroXAxis, adjusted by stud move
                    // settings and limited by GetInsertLine, which also reports the joining top
                    // and bottom segments. It is then recalculated for the Y shift against those
                    // segments, and only afterwards translated by TranslationFromXAxisToYAxis.
                    IInsertLineData insertLine = segmentCenterLine.Transform(Transform.CreateTranslation(item.TranslationFromZeroXAxis));
                    

                    insertLine.InsertLine = MoveStudService.MoveStudLineIfHasSettings(insertLine.InsertLine, fb, _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    ProfileSegment joinsToTopSegment;
                    ProfileSegment joinsToBottomSegment;
                    insertLine = GetInsertLine(segment, insertLine, out joinsToTopSegment, out joinsToBottomSegment);
                    insertLine = ReCalculateYTranslatedLine(insertLine, item.TranslationFromXAxisToYAxis, joinsToTopSegment,
                        joinsToBottomSegment);
                    // A null line removes the slot's beam from the document but keeps the slot
                    // itself.
                    if (insertLine == null)
                    {
                        fb?.RemoveAll(_doc);
                        count++;
                        continue;
                    }
                    insertLine = insertLine.Transform(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis));
                    // IsAllowedToPlace can replace the line through ref before IsCutLengthValid
                    // runs, so the length check sees the adjusted line.
                    if (IsAllowedToPlace(ref insertLine, item.Symbol.Symbol) && IsCutLengthValid(segment, insertLine))
                    {
                        if (beam != null)
                        {
                            AssignLocationCurve(beam, insertLine, segment, item);
                        }
                        else
                        {
                            // A newly created beam gets a fresh FramingBeam in the slot, and fb is
                            // reassigned so the following setting is written onto the new wrapper.
                            beam = CreateBeam(item, insertLine);
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[count] =
                                fb = new FramingBeam(beam, String.Empty);
                        }
                        fb.SetSetting("ElementIsMovedWhenIntersectsWithOtherElement", insertLine.ElementIsMovedWhenIntersectsWithOtherElement);
                        if (beam != null)
                        {
                            UpdateParameters(beam, item, segment, joinsToTopSegment, joinsToBottomSegment, fb);
                        }
                    }
                    else
                    {
                        fb?.RemoveAll(_doc);
                    }

                    count++;
                }
                // Runs once after all items, including skipped ones.
                CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, _connection);
            }
            catch
            {
            }
        }


        protected IInsertLineData ReCalculateYTranslatedLine(IInsertLineData line, XYZ yTranslation,
            ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment)
        {
            line.InsertLine = _topBottomRotateBySlopeCalculator.ReCalculate(line.InsertLine, yTranslation, joinsToTopSegment, joinsToBottomSegment);
            return line;
        }

        protected virtual List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            XYZ pivotPoint = XYZ.Zero;
            var angle = 0.0;

            // Analysis uses the current layer width, a pivot at the origin and zero rotation,
            // passing the host's LeftToRight and Normal directions.
            CustomJoinAnalyzer studAnalyzer = new CustomJoinAnalyzer(_connection, _frameManager.Frame.GetCurrentLayerWidth(), doc, null, null, null);
            return studAnalyzer.AnalyzeT(pivotPoint, _frameManager.FrameHost.Fv.LeftToRight, _frameManager.FrameHost.Fv.Normal, _frameManager.FrameHost.Fv.Normal, angle);
        }

        protected virtual bool IsAllowedToPlace(ref IInsertLineData insertLine, FamilySymbol fs)
        {
            return true;
        }

        protected virtual bool IsCutLengthValid(VerticalFrameSegment verticalSegment, IInsertLineData insertLine)
        {
            return true;
        }

        protected virtual IInsertLineData GetSegmentCenterLine(VerticalFrameSegment verticalSegment)
        {
            return null;
        }

        protected virtual IInsertLineData GetInsertLine(VerticalFrameSegment verticalSegment, IInsertLineData line, out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            joinsToTopSegment = joinsToBottomSegment = null;
            return null;
        }

        protected virtual FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, IInsertLineData insertLine)
        {
            return null;
        }

        protected virtual void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment,
            ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
        }

        /// <summary>
        /// Delegates to UtilsWallPlus with the segment's beam manager and the frame's
        /// DissallowJoins setting.
        /// </summary>
        private void AssignLocationCurve(FamilyInstance beam, IInsertLineData insertLine, VerticalFrameSegment verticalSegment,
            CustomJoinItemAnalyzed item)
        {
            UtilsWallPlus.AssignLocationCurve(beam, insertLine.InsertLine, item.Symbol.Symbol,
                verticalSegment.ProfileCurve.FramingBeamsMngr,
                _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
        }
    }
}
