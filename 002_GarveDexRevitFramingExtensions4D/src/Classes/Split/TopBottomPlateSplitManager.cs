/*
 * Lets the user add and remove splits on a frame's top and bottom plates, pads and covers, and
 * split noggings at a picked stud. PromptToSplitTopBottomPlate picks a stud and a plate, and Split
 * builds a SegmentSplitInfo for them. The split's plane passes through the stud's first endpoint,
 * with the frame's start-to-end direction as its normal. The split is tagged with a top or bottom
 * flag, the stud's UniqueId and a plate number, expanded by AutoPlateSplitter and stored in the
 * frame's splits before the frame is rebuilt. PromptToDeleteSplits derives plate numbers the same
 * way, through GetSegment, so removal matches the numbers stored when splitting.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.Search;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.ChooseFrames;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GarveDex.Geometry;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using GarveDex.Geometry.Comparers;
using GarveDex.Revit.FramingExtensions4D.Classes.Actions;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    ///     Contains a method which prompts to the user to choose  
    /// <para>Date: 23/08/2015</para>
    /// </summary>
    public class TopBottomPlateSplitManager
    {
        /// <summary>
        ///     Constructor
        /// <para>Date: 02/09/2015</para>
        /// </summary>
        public TopBottomPlateSplitManager()
        {

        }


        /// <summary>
        ///     Split to top or bottom plates
        /// <para>Date: 23/08/2015</para>
        /// </summary>
        /// <param name="frameHost"></param>
        /// <param name="frame"></param>
        /// <param name="stud"></param>
        /// <param name="plate"></param>
        public void Split(
            FramingHost frameHost,
            TotalFrame frame,
            FamilyInstance stud,
            FamilyInstance plate)
        {

            try
            {

                // Missing input returns before anything is changed.
                if (frame == null || plate == null || stud == null) return;
                // The offset stays 0 unless GetSegment finds the plate in a pad or cover segment.
                // In that case the pad or cover numbers continue after the plate count of the
                // associated plate segment.
                int plateCountOffset = 0;
                StudType studType;
                var segment = GetSegment(frame, plate, ref plateCountOffset, out studType);
                // The plate belongs to none of the four segment kinds searched, so nothing is
                // split.
                if (segment == null) return;


                // Endpoint 0 of the stud's copied location line becomes the split plane's origin.
                var line = stud.GetLocationCurveLineAsCopy();

                //Create path to the user specified split plane
                var splitInfo = new SegmentSplitInfo()
                {
                    SplitPlateType = SplitPlateTypes.OneWithNumber,
                    SplitReason = SplitReasons.TopBottomPlateSplit,

                    SplitPlane = new FrameDatumPlane(
                        frameHost,
                        PlaneUtils.NewPlane(
                            frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                            CurveUtils.GetEndPoint(line, 0))), //use the lower line point

                };

                // The SplitBottom or SplitTop flag is what RemovePlateSplits later reads to match
                // splits on the top or bottom side.
                if (segment is BottomProfileSegment)
                    splitInfo.Settings.Add(SettingsConstants.SplitBottom, true);
                else
                    splitInfo.Settings.Add(SettingsConstants.SplitTop, true);

                // The stud's UniqueId is kept with the split, recording which stud made it.
                splitInfo.Settings.Add(SettingsConstants.SplitingStudUID, stud.UniqueId);


                // The selected plate number
                int plateNumber = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.FindIndex(x => x.GetBeamAndSplittedBeams(frameHost.Document, true).Any(y => y.Id == plate.Id)) + plateCountOffset;
                // The plate number is the index of the beam group in the segment whose beam or
                // split pieces include the picked plate, plus the offset. Example: the second
                // group of a pad segment, whose associated plate segment has 2 plates, gives 1 + 2
                // = 3. If no group matches, FindIndex gives -1, so the result is offset - 1.
                splitInfo.Settings.Add(SettingsConstants.PlateNumber, plateNumber);



                // The auto-split settings come from the frame's tool settings, with a flag for
                // whether the plate is a top cover or a bottom pad.
                var autoPlateSplitting = new AutoSplitSettings(frame.CommonWallFrameInfo.ToolsSettings, StudTypeUtilities.IsTopCoverOrBottomPad(studType));
                // SplitFromEndPoint is zeroed on these settings before the calculation runs.
                autoPlateSplitting.SplitFromEndPoint = 0;
                splitInfo.Settings.Add(SettingsConstants.SplitReasonIsAutoPlateSplit, true);

                // The list returned here is what goes into the frame's splits, not the single
                // splitInfo built above.
                var outSplit = AutoPlateSplitter.CalculateAdditionalDataAndMirroredSplits(autoPlateSplitting, new List<SegmentSplitInfo>() { splitInfo });

                //Add the split to the other top or bottom plate
                frame.SplitsOfFrame.Splits.AddRange(outSplit);



                //Perform the updating the framing
                //---------------------------------------
                var frameUpdater = new FramingUpdater(frameHost, frame);


                // The partial update is chosen by segment kind and stud type: bottom pad or bottom
                // plates on the bottom side, top cover or top plates otherwise.
                if (segment is BottomProfileSegment)
                {
                    if (studType == StudType.BottomPad)
                        frameUpdater.ShortBottomPadUpdate(frame, true);
                    else
                        frameUpdater.ShortBottomPlatesUpdate(frame, true);
                }
                else
                {
                    if (studType == StudType.TopCover)
                        frameUpdater.ShortTopCoverPlatesUpdate(frame, true);
                    else
                        frameUpdater.ShortTopPlatesUpdate(frame, true);
                }

                // A full frame update follows the partial plate update.
                frameUpdater.UpdateFrame(frame, true, null, false, null, false);

            }
            catch { }

            // Any exception thrown above is caught and discarded, so the method returns normally
            // either way.
            return;
        }

        /// <summary>
        /// Looks the beam up in the top profile, bottom profile, top pad and bottom pad segments in
        /// that order, and the first match wins. If none matches, null is returned and studType is
        /// left at TopStud, so callers must check for null first.
        /// </summary>
        private static ProfileSegment GetSegment(TotalFrame frame, FamilyInstance plate, ref int plateCountOffset, out StudType studType)
        {
            studType = StudType.INVALID;
            

            var segment = frame.FindTopProfileSegmentByBeamUid(plate.UniqueId);
            var bottomSegment = frame.FindBottomProfileSegmentByBeamUid(plate.UniqueId);
            var topPadSegment = frame.FindTopPadSegmentByBeamUid(plate.UniqueId);
            var bottomPadSegment = frame.FindBottomPadSegmentByBeamUid(plate.UniqueId);

            
            var s = segment;
            // TopStud is set before the checks below and is only overwritten when a later segment
            // kind is taken.
            studType = StudType.TopStud;
            if (s == null && bottomSegment != null)
            {
                s = bottomSegment;
                studType = StudType.BottomStud;
            }

            
            if (s == null && topPadSegment != null)
            {
                s = topPadSegment;
                // The offset becomes the plate count of the top plate segment associated with this
                // cover. Cover plate numbers therefore follow that segment's plates.
                plateCountOffset = PlateFrameExtensionUtils.GetPlateCount(frame, ProfileSegmentUtils.GetAssociatedTopBottomPlateSegmentFromPadOrCover(frame, topPadSegment, StudType.TopCover), StudTypeUtilities.GetTopBottomPlateFromPadCover(StudType.TopCover));
                studType = StudType.TopCover;
            }

            if (s == null && bottomPadSegment != null)
            {
                s = bottomPadSegment;

                // The same offset rule applies to a bottom pad, using its associated bottom plate
                // segment.
                plateCountOffset = PlateFrameExtensionUtils.GetPlateCount(frame, ProfileSegmentUtils.GetAssociatedTopBottomPlateSegmentFromPadOrCover(frame, bottomPadSegment, StudType.BottomPad), StudTypeUtilities.GetTopBottomPlateFromPadCover(StudType.BottomPad));
                studType = StudType.BottomPad;
            }

            return s;
        }

        /// <summary>
        /// Removes the splits on the plates or noggings the user selects, then updates each frame
        /// where something was removed.
        /// </summary>
        public static Result PromptToDeleteSplits(UIDocument uiDoc)
        {


            //Prompt to the user to select a stud
            string promptStr = Ac.Mui.Localization.GetString("messageSelectSplitElements");

            // The pipeline drops elements with no frame host or frame and groups the rest by the
            // host's UniqueId. Within each host they are grouped by the layer number of the host's
            // first frame, which is the same frame taken as Frame.
            foreach (var selectedInFrames in SelectionUtils.GetPreSelectedOrSelectWithHighlighting(uiDoc, ObjectType.Element, new GarveDex.ElementUtils.SelectionFilter.FamilyInstanceFilter(), promptStr)
                .OfType<FamilyInstance>()
                .ToList()
                .Select(x =>
                {
                    var frameData = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(x);
                    return new
                    {
                        FamilyInstance = x,
                        WallWithFrame = frameData,
                        Frame = frameData?.Frames.FirstOrDefault()
                    };
                })
                .Where(x => x.WallWithFrame?.FrameHost != null && x.Frame != null)
                .GroupBy(x => x.WallWithFrame.FrameHost.UniqueId)
                .Select(x => new
                {
                    WallWithFrame = x.First().WallWithFrame,
                    FrameGroups = x.GroupBy(y => y.WallWithFrame.Frames.First().LayerInfo.Number)
                }).ToList())
            {
                // Every element in a host group carries the same host data, so the first one's
                // data serves the group.
                var wallWithFrame = selectedInFrames.WallWithFrame;

                foreach (var frameInWall in selectedInFrames.FrameGroups)
                {
                    // All members of a layer group share the first frame, so that frame receives
                    // every deletion for the group.
                    var frame = frameInWall.First().Frame;
                    var selectedElementsInFrame = frameInWall.Select(x => x.FamilyInstance);


                    // This collects, across every selected element, whether any split was removed.
                    // It decides whether this frame is updated.
                    bool isElementSplitDeleted = false;
                    //For every element
                    foreach (var selectedFamilyInstance in selectedElementsInFrame)
                    {
                        //In case user selected a nogging
                        var selectedNogging = frame.FindNoggingsByBeamUid(selectedFamilyInstance.UniqueId, out var selectedNoggingManager);
                        // An element found among the frame's noggings loses its nogging splits.
                        // Any other element is treated as a plate, but only when the frame has
                        // splits stored.
                        if (selectedNogging != null)
                        {
                            //Delete the splits of the noggings
                            isElementSplitDeleted |= DeleteNoggingSplits(selectedNogging, selectedNoggingManager);
                        }
                        else
                        {
                            //Must have user selected a top or bottom plate
                            if (frame.SplitsOfFrame?.Splits?.Count > 0)
                                isElementSplitDeleted |= DeleteTopOrBottomPlateSplits(selectedFamilyInstance, frame);
                        }
                    }

                    // Frames where nothing was removed are not updated. Progress is started before
                    // the update.
                    if (isElementSplitDeleted)
                    {
                        var frameUpdater = FramingUpdater.GetUpdaterForFrame(wallWithFrame.FrameHost, frame);
                        FramingUpdater.StartProgress(true);
                        var isDone = frameUpdater.UpdateFrame(frame, true);

                        // A true result from UpdateFrame ends the whole method with Cancelled, and
                        // any remaining groups are not processed.
                        if (isDone)
                            return Result.Cancelled;
                    }
                }

            }


            // Reached when every group was processed or skipped, including when nothing was
            // selected.
            return Result.Succeeded;
        }


        /// <summary>
        /// Two picks: first a stud, whose frame is found, and then a top or bottom plate of that
        /// frame, which is split where the stud stands.
        /// </summary>
        public static Result PromptToSplitTopBottomPlate(UIDocument uiDoc)
        {
            try
            {

                // The first pick is limited to vertical joists or stud lines.
                ISelectionFilter studFilter = new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document);
                var wallWithFrame = WallStudSelectionManager.GetSingleFrameFromStud(
                    uiDoc,
                    out var selectedFamilyInstance,
                    FramingLocalizationUtils.GetString("messagePickStudForPlateSplit", "Pick a stud to split at"),
                    studFilter,
                    true, false, true);
                // The selection is cleared after the stud pick, before any checks or the second
                // pick.
                SelectionUtils.ClearSelection(uiDoc);
                // A missing frame or an arc wall ends the command as Succeeded with no split.
                if (wallWithFrame == null || wallWithFrame.IsArc(false)) return Result.Succeeded;

                // A frame whose layer has no main layer hands the host to
                // FrameHostStructureChanged and ends as Cancelled.
                if (wallWithFrame.GetFrameOfElement(selectedFamilyInstance.UniqueId).LayerInfo.MainLayer == null)
                {
                    FrameActionUtils.FrameHostStructureChanged(wallWithFrame.FrameHost);
                    return Result.Cancelled;
                }

                // The frame host type is stored in global state before the plate pick.
                GLOBAL_STATE.SetFrameHostType(wallWithFrame);

                //Select single wall and all its relevant frames
                XYZ studClickPoint;
                // The click point is returned but not used afterwards. The filter allows only top
                // or bottom plates of the wall's frames.
                var selectedElement = StudSelectionManager.GetSingleStud(uiDoc, wallWithFrame.Frames, out studClickPoint,
                    FramingLocalizationUtils.GetString("messageSelectTopBottomPlateForSplit", "Select top or bottom plate for split"),
                    new OnlyTopBottomPlateSelectionFilter(wallWithFrame.Frames));

                // A cancelled or empty plate pick leaves the model unchanged and still returns
                // Succeeded.
                if (selectedElement != null)
                {
                    //Extract relevant frame data related to the selected stud
                    var frame = wallWithFrame.GetFrameOfElement(selectedElement.UniqueId);

                    // The stud from the first pick and the plate from the second are passed to
                    // Split together.
                    var splitManager = new TopBottomPlateSplitManager();
                    splitManager.Split(wallWithFrame.FrameHost, frame, selectedFamilyInstance, selectedElement);

                }



            }
            catch { }


            // Exceptions in the picks or in Split are caught above, so Succeeded is returned in
            // those cases too.
            return Result.Succeeded;
        }
        /// <summary>
        /// Uses the same numbering as Split (segment group index plus offset), so the number
        /// matches the stored PlateNumber setting. Top studs and covers remove top-flagged splits,
        /// and bottom studs and pads remove bottom-flagged ones.
        /// </summary>
        private static bool DeleteTopOrBottomPlateSplits(FamilyInstance selectedFamilyInstance, TotalFrame frame)
        {
            bool isElementsSplitDeleted = false;
            int plateCountOffset = 0;
            StudType studType;
            var segment = GetSegment(frame, selectedFamilyInstance, ref plateCountOffset, out studType);
            // A beam in none of the four segment kinds removes nothing.
            if (segment == null) return false;
            int selectedElementPlateNumber = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.FindIndex(x => x.GetBeamAndSplittedBeams(selectedFamilyInstance.Document, true).Any(y => y.Id == selectedFamilyInstance.Id)) + plateCountOffset;

            if (studType == StudType.TopStud || studType == StudType.TopCover)
            {
                // Only splits with the top flag, this plate number and the TopBottomPlateSplit
                // reason are removed.
                var hasChanged = frame.SplitsOfFrame.RemovePlateSplits(true, selectedElementPlateNumber);
                isElementsSplitDeleted |= hasChanged;
            }
            else if (studType == StudType.BottomStud || studType == StudType.BottomPad)
            {
                var hasChanged = frame.SplitsOfFrame.RemovePlateSplits(false, selectedElementPlateNumber);
                isElementsSplitDeleted |= hasChanged;
            }

            // After a removal, both lengthen parameters, which AutoSplitPlateData.SetToElement
            // writes, are reset to 0 on the selected element.
            if (isElementsSplitDeleted)
            {
                selectedFamilyInstance.SetParameterValue(GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, 0);
                selectedFamilyInstance.SetParameterValue(GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, 0);
            }

            return isElementsSplitDeleted;
        }
        /// <summary>
        /// Removes splits through the nogging manager, once for each split stored on the selected
        /// nogging. Each call uses the manager index and nogging number that the split itself
        /// recorded.
        /// </summary>
        private static bool DeleteNoggingSplits(HorizontalFrameSegment selectedNogging, NoggingsManager selectedNoggingManager)
        {

            bool isElementsSplitDeleted = false;

            //Delete the splits of the noggings
            foreach (var s in selectedNogging.Splits.Splits)
            {
                //Reset the plate numbers of the other deleted splits (because the "to" element is no longer valid)
                var indexOfNogging = s.GetSettingInt(SettingsConstants.IndexOfNoggingsInNoggingManager);
                // These two settings are written by SplitNoggingAt, so they identify the nogging
                // row and beam that the split was made on.
                var noggingPlateNumber = s.GetSettingInt(SettingsConstants.NoggingNumber);
                var hasChanged = selectedNoggingManager.RemoveSplits(indexOfNogging, noggingPlateNumber);

                isElementsSplitDeleted |= hasChanged;
            }


            return isElementsSplitDeleted;
        }

        /// <summary>
        ///     A stud the user picks, then a nogging of its frame: the nogging is split where the stud crosses it (the
        ///     split stored in the nogging's splits, the frame updated). Cancelled where a pick is cancelled or the stud
        ///     does not cross the nogging.
        /// </summary>
        public static Result PromptToSplitNogging(UIDocument uiDoc)
        {
            var wallWithFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out var stud,
                FramingLocalizationUtils.GetString("messagePickStudForPlateSplit", "Pick a stud to split at"), new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document));
            if (wallWithFrame == null)
                return Result.Cancelled;
            // Only the first frame of the wall is searched for noggings and updated.
            var frame = wallWithFrame.Frames[0];
            var noggingBeam = StudSelectionManager.GetSingleStud(uiDoc, wallWithFrame.Frames, out _,
                FramingLocalizationUtils.GetString("messageSelectNoggingForSplit", "Select a nogging for split"),
                new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[0], true, x => frame.FindNoggingsByBeamUid(x.UniqueId, out _) != null));
            if (noggingBeam == null)
                return Result.Cancelled;
            var nogging = frame.FindNoggingsByBeamUid(noggingBeam.UniqueId, out var manager);
            // The number is the index of the beam group in the nogging's profile that holds the
            // picked beam. It is stored as NoggingNumber.
            var number = nogging.ProfileCurve.FramingBeamsMngr.FramingBeams.FindIndex(x => x.Holds(noggingBeam.UniqueId));
            // The stud's first endpoint is projected onto the nogging. A null result means the
            // projection fell outside the beam, and the command ends as Cancelled.
            if (SplitNoggingAt(wallWithFrame.FrameHost, manager, nogging, noggingBeam, number, stud.GetLocationCurveLineAsCopy().GetEndPoint(0), stud.UniqueId) == null)
                return Result.Cancelled;
            FramingUpdater.GetUpdaterForFrame(wallWithFrame.FrameHost, frame).UpdateFrame(frame);
            return Result.Succeeded;
        }

        /// <summary>
        ///     Stores a split of the nogging's beam <paramref name="number"/> across it where <paramref name="point"/>
        ///     lies along it (its index in its row, the beam's number, the point and the stud split at, where one is);
        ///     null where the point lies beyond the beam's ends.
        /// </summary>
        public static SegmentSplitInfo SplitNoggingAt(FramingHost frameHost, NoggingsManager manager, HorizontalFrameSegment nogging,
            Element beam, int number, XYZ point, string studUid)
        {
            // Example: a beam from (0,0,0) to (10,0,0) and a point at (4,3,0) give along = 4 and a
            // split at (4,0,0).
            var line = beam.GetLocationCurveLineAsCopy();
            var along = (point - line.GetEndPoint(0)).DotProduct(line.Direction);
            // A projection at or before the start, or at or past the end (here 0 or 10 and
            // beyond), would not cut the beam, so null is returned.
            if (along <= 0 || along >= line.Length)
                return null;
            var at = line.GetEndPoint(0) + line.Direction.Multiply(along);
            var split = new SegmentSplitInfo
            {
                SplitPlateType = SplitPlateTypes.OneWithNumber,
                SplitPlane = new FrameDatumPlane(frameHost, PlaneUtils.NewPlane(line.Direction, at))
            };
            // IndexOf gives -1 if the nogging is not in this manager's list.
            split.Settings.Add(SettingsConstants.IndexOfNoggingsInNoggingManager, manager.Noggings.IndexOf(nogging));
            split.Settings.Add(SettingsConstants.NoggingNumber, number);
            if (studUid != null)
                split.Settings.Add(SettingsConstants.SplitingStudUID, studUid);
            split.SetSerializedSetting(SettingsConstants.SplitPoint, new GarveDex.Revit.Extentions.Serialization.XYZ(at));
            // The split is only stored on the nogging, and the frame must be updated afterwards
            // for it to take effect.
            nogging.Splits.Splits.Add(split);
            return split;
        }
    }
}
