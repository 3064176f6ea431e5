/*
 * Works out plate splits where a framed wall meets another wall at a T, and pushes them into the
 * connected wall's frame. ExtendToAndSplit checks the split-by-T-butt setting, then calls Extend
 * for each core end that joins at 90 degrees. Extend finds the connected frame and turns the split
 * settings of the matching end into numbered-row SegmentSplitInfo items for top plates, top
 * covers, bottom plates and bottom pads. It gives them to that frame's updater, sets a cache flag
 * and regenerates the document. ExtendConnectingIsTButt maps rows the same way from the other
 * wall's side but returns the splits instead of applying them.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions.BID.WallJoins.Enums;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile.Plane;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Frame;
using GarveDex.Revit.FramingExtensions4D.FramingHostPanel;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using GarveDex.ElementUtils;
using GlobalCache = GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    /// <summary>
    /// Frame-end handler for T connections whose instance state (Frame, ConnectionInfo,
    /// CurrentWallProfile, Doc) comes from TJoinPanelSplitterBase and is read by every method here.
    /// </summary>
    public class TJoinPanelSplitter : TJoinPanelSplitterBase
    {
        public TJoinPanelSplitter(TotalFrame frame, CoreConnectionInfo connectionInfo, HostObjectProfileInLayer wallsProfile, Document doc) : base(frame, connectionInfo, wallsProfile, doc)
        {
        }

        /// <summary>
        /// Entry point for the T case; it only does work when this frame's settings ask for
        /// splitting by the T-butt, and it handles each core end on its own.
        /// </summary>
        public override void ExtendToAndSplit()
        {
            // Any exception from the end-segment lookups is swallowed, so this method never throws
            // to its caller.
            try
            {
                if (SplitTConnectionByTButtSettings())
                {
                    if (ConnectionInfo.IsCoreStart90DegreeConnection)
                    {
                        // The core start is paired with the frame's left end segment and the core
                        // end with the right one.
                        Extend(ConnectionInfo.CoreStartInfo, ConnectionInfo.CoreStart, Frame.GetLeftEndFrameSegment());
                    }

                    if (ConnectionInfo.IsCoreEnd90DegreeConnection)
                    {
                        Extend(ConnectionInfo.CoreEndInfo, ConnectionInfo.CoreEnd, Frame.GetRightEndFrameSegment());
                    }
                }
            }
            catch { }
        }

        private bool SplitTConnectionByTButtSettings()
        {
            return TJoinPanelSplitterFactory.SplitTConnectionByTButtSettings(Frame);
        }

        /// <summary>
        /// Builds the splits that the wall joined at this end (Wall1) must receive and applies them
        /// to that wall's frame. Nothing is applied until all four plate groups have been
        /// collected, so a failure part way leaves the other frame untouched.
        /// </summary>
        protected void Extend(WallJoinInfo connectionInfo, XYZ coreEndPoint, EndFrameSegment frameEnd)
        {
            List<SegmentSplitInfo> newSplits = new List<SegmentSplitInfo>();

            try
            {
                // Only a face connection where Wall0 has an F-type join and Wall1 has a T join
                // qualifies; any other combination leaves the method with no effect.
                if (connectionInfo != null && connectionInfo.ConnectionType == WallConnectionType.FaceConnection &&
                    WallJoinTypeUtils.IsFJoin(connectionInfo.Wall0JoinType) &&
                    connectionInfo.Wall1JoinType == WallJoinType.T)
                {
                    // Passing any one of the four extension checks on this frame is enough to
                    // continue; each plate group is then checked again by its own Validate method
                    // below.
                    if (TopBottomExtender.ValidateForExtendingTop(Frame, 1) ||
                        TopBottomExtender.ValidateForExtendingTopCover(Frame) ||
                        TopBottomExtender.ValidateForExtendingBottom(Frame, 1) ||
                        TopBottomExtender.ValidateForExtendingBottomPad(Frame, 1))
                    {
                        // The connected wall's layer is looked up in the same layer this profile
                        // needs; a null result means it has no matching layer and nothing is
                        // split.
                        CompoundStructureLayerInfo connectedHostLayer = connectionInfo.Wall1.GetFrameHostsProfileInLayer(CurrentWallProfile.NeededLayer).GetCurrentLayer();
                        if (connectedHostLayer != null)
                        {
                            TotalFrame tButtFrame = GetConnectingFrame(connectionInfo, connectedHostLayer);

                            // Holds the row number where cover rows begin, so top cover rows are
                            // numbered after the top plate rows in one shared sequence.
                            int firstCoverRow = 0;
                            // Arguments go T-butt frame first, so the connected frame's own split
                            // setting and splittability decide whether its top plates get split.
                            if (ValidateTop(tButtFrame, Frame))
                            {
                                // The end's top plate split info is synchronised with this frame's
                                // top plate block before it is indexed item by item in the
                                // one-to-one mapping.
                                frameEnd.ConnectionConfig.PlatesSplitInfo.TopPlate.Synch(Frame.DefaultFrameInfo.TopPlateSettings.Block);

                                // Two passes: first this end's split data is expanded over this
                                // frame's top plate rows, then only the rows that also exist in
                                // the T-butt frame's top plate block are kept, paired with that
                                // frame's items.
                                List<PlateAndSplitSettings> allPlates = MapPlatesToSplitPlateSettings(
                                    MapPlatesToSplitPlateSettingsOneToOne(
                                        frameEnd.ConnectionConfig.PlatesSplitInfo.TopPlate,
                                        Frame.DefaultFrameInfo.TopPlateSettings),
                                    tButtFrame.DefaultFrameInfo.TopPlateSettings);
                                foreach (var plate in allPlates)
                                {
                                    // Rows set to DoNothing produce no split but still move
                                    // firstCoverRow forward.
                                    if (plate.Split.LengthenShortenByConnectedLayer !=
                                        LengthenShortenByConnectedLayer.DoNothing)
                                    {
                                        SegmentSplitInfo splitInfo =
                                            GetSplitInfo(plate.PlateRowNumber, true, connectionInfo,
                                                CurrentWallProfile.ProfilePlane);
                                        newSplits.Add(splitInfo);
                                    }

                                    // After the loop this is one past the last mapped plate row;
                                    // if no rows mapped it stays 0.
                                    firstCoverRow = plate.PlateRowNumber + 1;
                                }
                            }

                            if (ValidateTopPad(tButtFrame, Frame))
                            {
                                frameEnd.ConnectionConfig.PlatesSplitInfo.TopCover.Synch(Frame.DefaultFrameInfo.TopCoverSettings.Block);

                                List<PlateAndSplitSettings> allCovers = MapPlatesToSplitPlateSettings(
                                    MapPlatesToSplitPlateSettingsOneToOne(
                                        frameEnd.ConnectionConfig.PlatesSplitInfo.TopCover,
                                        Frame.DefaultFrameInfo.TopCoverSettings),
                                    tButtFrame.DefaultFrameInfo.TopCoverSettings);
                                foreach (var cover in allCovers)
                                {
                                    // Shifts cover rows past the plates, e.g. with plate rows 0
                                    // and 1, firstCoverRow is 2 and cover row 0 becomes row 2. The
                                    // mapped objects are new instances, so the shift touches
                                    // nothing outside this list.
                                    cover.PlateRowNumber = cover.PlateRowNumber + firstCoverRow;

                                    if (cover.Split.LengthenShortenByConnectedLayer !=
                                        LengthenShortenByConnectedLayer.DoNothing)
                                    {
                                        SegmentSplitInfo splitInfo = GetSplitInfo(cover.PlateRowNumber, true,
                                            connectionInfo, CurrentWallProfile.ProfilePlane);
                                        newSplits.Add(splitInfo);
                                    }
                                }
                            }

                            // Reset so bottom pad rows are numbered after the bottom plates only,
                            // not after the top plates.
                            firstCoverRow = 0;
                            // Same pattern as the top branch, with bottom split flags (isTop
                            // false).
                            if (ValidateBottom(tButtFrame, Frame))
                            {
                                frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPlate.Synch(Frame.DefaultFrameInfo.BottomPlateSettings.Block);

                                List<PlateAndSplitSettings> allPlates = MapPlatesToSplitPlateSettings(
                                    MapPlatesToSplitPlateSettingsOneToOne(
                                        frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPlate,
                                        Frame.DefaultFrameInfo.BottomPlateSettings),
                                    tButtFrame.DefaultFrameInfo.BottomPlateSettings);
                                foreach (var plate in allPlates)
                                {
                                    if (plate.Split.LengthenShortenByConnectedLayer !=
                                        LengthenShortenByConnectedLayer.DoNothing)
                                    {
                                        SegmentSplitInfo splitInfo =
                                            GetSplitInfo(plate.PlateRowNumber, false, connectionInfo,
                                                CurrentWallProfile.ProfilePlane);
                                        newSplits.Add(splitInfo);
                                    }

                                    firstCoverRow = plate.PlateRowNumber + 1;
                                }
                            }

                            if (ValidateBottomPad(tButtFrame, Frame))
                            {
                                frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPad.Synch(Frame.DefaultFrameInfo.BottomPadSettings.Block);

                                List<PlateAndSplitSettings> allCovers = MapPlatesToSplitPlateSettings(
                                    MapPlatesToSplitPlateSettingsOneToOne(
                                        frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPad,
                                        Frame.DefaultFrameInfo.BottomPadSettings),
                                    tButtFrame.DefaultFrameInfo.BottomPadSettings);
                                foreach (var cover in allCovers)
                                {
                                    cover.PlateRowNumber = cover.PlateRowNumber + firstCoverRow;

                                    if (cover.Split.LengthenShortenByConnectedLayer !=
                                        LengthenShortenByConnectedLayer.DoNothing)
                                    {
                                        SegmentSplitInfo splitInfo = GetSplitInfo(cover.PlateRowNumber, false,
                                            connectionInfo, CurrentWallProfile.ProfilePlane);
                                        newSplits.Add(splitInfo);
                                    }
                                }
                            }

                            // The connected frame is updated only if at least one split was
                            // produced, which avoids a document regeneration when nothing changed.
                            if (newSplits.Any())
                            {
                                // The order matters: the splits are handed to the updater before
                                // UpdateFrame rebuilds the T-butt frame, and the document is
                                // regenerated last so the changed geometry is in place.
                                var updater = FramingUpdater.GetUpdaterForFrame(new FramingHost(connectionInfo.Wall1), tButtFrame);

                                updater.SetTJoinSplitsFromOtherFrame(newSplits);

                                updater.UpdateFrame(tButtFrame, false, null, false, null, false);

                                // Flags the connected wall, keyed by its UniqueId, so any frame
                                // info collected for it earlier is known to be out of date.
                                GlobalCache.CacheManager.Set("HostFramesModifiedRefreshIfCollectedFrameInfoPrior-" + connectionInfo.Wall1.UniqueId, true);

                                DocumentRefreshUtils.RegenerateDocument(Doc);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Mirror of Extend for the case where the other frame is the T-butt. It maps the T-butt
        /// frame's end settings onto this frame's rows and returns the splits without applying
        /// them. Unlike Extend it does not require Wall1's join type to be T.
        /// </summary>
        public List<SegmentSplitInfo> ExtendConnectingIsTButt(TotalFrame tButtFrame, WallJoinInfo connectionInfo)
        {
            var result = new List<SegmentSplitInfo>();

            try
            {
                // Alias only; the T-butt frame's settings are the source of split data in this
                // method.
                TotalFrame connectedFrame = tButtFrame;
                if (connectionInfo != null && connectionInfo.ConnectionType == WallConnectionType.FaceConnection && WallJoinTypeUtils.IsFJoin(connectionInfo.Wall0JoinType))
                {
                    if (TopBottomExtender.ValidateForExtendingTop(Frame, 1) ||
                        TopBottomExtender.ValidateForExtendingTopCover(Frame) ||
                        TopBottomExtender.ValidateForExtendingBottom(Frame, 2) ||
                        TopBottomExtender.ValidateForExtendingBottomPad(Frame, 1))
                    {
                        // This wall's profile in the needed layer supplies the split plane for
                        // every split returned here.
                        HostObjectProfileInLayer thisHostProfile = connectionInfo.Wall0.GetFrameHostsProfileInLayer(CurrentWallProfile.NeededLayer);

                        CompoundStructureLayerInfo myLayer = thisHostProfile.GetCurrentLayer();
                        if (myLayer != null)
                        {
                            int firstCoverRow = 0;

                            // Picks which side segment of the T-butt frame holds the split
                            // settings for this connection.
                            EndFrameSegment frameEnd = GetFrameEnd(tButtFrame, connectionInfo);

                            // Arguments are this frame first, so this frame's own settings decide
                            // whether its top plates are split.
                            if (ValidateTop(Frame, tButtFrame))
                            {
                                // The split data of the T-butt frame's end is expanded over the
                                // T-butt frame's top plate rows, then only rows that also exist in
                                // this frame's top plate block are kept.
                                List<PlateAndSplitSettings> allPlates = MapPlatesToSplitPlateSettings(
                                    MapPlatesToSplitPlateSettingsOneToOne(
                                        frameEnd.ConnectionConfig.PlatesSplitInfo.TopPlate,
                                        connectedFrame.DefaultFrameInfo.TopPlateSettings),
                                    Frame.DefaultFrameInfo.TopPlateSettings);
                                foreach (var plate in allPlates)
                                {
                                    if (plate.Split.LengthenShortenByConnectedLayer !=
                                        LengthenShortenByConnectedLayer.DoNothing)
                                    {
                                        SegmentSplitInfo splitInfo =
                                            GetSplitInfo(plate.PlateRowNumber, true, connectionInfo,
                                                thisHostProfile.ProfilePlane);
                                        result.Add(splitInfo);
                                    }

                                    firstCoverRow = plate.PlateRowNumber + 1;
                                }
                            }

                            if (ValidateTopPad(Frame, tButtFrame))
                            {
                                frameEnd.ConnectionConfig.PlatesSplitInfo.TopCover.Synch(connectedFrame.DefaultFrameInfo.TopCoverSettings.Block);

                                List<PlateAndSplitSettings> allCovers = MapPlatesToSplitPlateSettings(
                                    MapPlatesToSplitPlateSettingsOneToOne(
                                        frameEnd.ConnectionConfig.PlatesSplitInfo.TopCover,
                                        connectedFrame.DefaultFrameInfo.TopCoverSettings),
                                    Frame.DefaultFrameInfo.TopCoverSettings);
                                foreach (var cover in allCovers)
                                {
                                    cover.PlateRowNumber = cover.PlateRowNumber + firstCoverRow;

                                    if (cover.Split.LengthenShortenByConnectedLayer !=
                                        LengthenShortenByConnectedLayer.DoNothing)
                                    {
                                        SegmentSplitInfo splitInfo = GetSplitInfo(cover.PlateRowNumber, true,
                                            connectionInfo, thisHostProfile.ProfilePlane);
                                        result.Add(splitInfo);
                                    }
                                }
                            }

                            // Reset so bottom pad rows continue from the bottom plates, as in
                            // Extend.
                            firstCoverRow = 0;
                            if (ValidateBottom(Frame, tButtFrame))
                            {
                                List<PlateAndSplitSettings> allPlates = MapPlatesToSplitPlateSettings(
                                    MapPlatesToSplitPlateSettingsOneToOne(
                                        frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPlate,
                                        connectedFrame.DefaultFrameInfo.BottomPlateSettings),
                                    Frame.DefaultFrameInfo.BottomPlateSettings);
                                foreach (var plate in allPlates)
                                {
                                    if (plate.Split.LengthenShortenByConnectedLayer !=
                                        LengthenShortenByConnectedLayer.DoNothing)
                                    {
                                        SegmentSplitInfo splitInfo =
                                            GetSplitInfo(plate.PlateRowNumber, false, connectionInfo,
                                                thisHostProfile.ProfilePlane);
                                        result.Add(splitInfo);
                                    }

                                    firstCoverRow = plate.PlateRowNumber + 1;
                                }
                            }

                            if (ValidateBottomPad(Frame, tButtFrame))
                            {
                                frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPad.Synch(connectedFrame.DefaultFrameInfo.BottomPadSettings.Block);

                                List<PlateAndSplitSettings> allCovers = MapPlatesToSplitPlateSettings(
                                    MapPlatesToSplitPlateSettingsOneToOne(
                                        frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPad,
                                        connectedFrame.DefaultFrameInfo.BottomPadSettings),
                                    Frame.DefaultFrameInfo.BottomPadSettings);
                                foreach (var cover in allCovers)
                                {
                                    cover.PlateRowNumber = cover.PlateRowNumber + firstCoverRow;

                                    if (cover.Split.LengthenShortenByConnectedLayer !=
                                        LengthenShortenByConnectedLayer.DoNothing)
                                    {
                                        SegmentSplitInfo splitInfo = GetSplitInfo(cover.PlateRowNumber, false,
                                            connectionInfo, thisHostProfile.ProfilePlane);
                                        result.Add(splitInfo);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { result.Clear(); }

            // Because the catch clears the list, the caller gets either every split or none.
            return result;
        }

        /// <summary>
        /// Finds the T-butt frame's side segment for Wall0's joined end. Wall0End is 0 or 1 and is
        /// flipped when the wall's location curve does not point along the framing start-to-end
        /// direction, e.g. end 0 on a reversed wall becomes 1 and maps to SideRight.
        /// </summary>
        private static EndFrameSegment GetFrameEnd(TotalFrame tButtFrame, WallJoinInfo connectionInfo)
        {
            var connectedHostEnd = connectionInfo.Wall0End;
            connectionInfo.Wall0.GetLocationCurve();
            if (!connectionInfo.Wall0.GetVectorOfElementLocationCurve().IsVectorPointingToSide(connectionInfo.Wall0.GetHostObjectStartToEndDirectionFraming(), 0))
            {
                // (end + 1) % 2 swaps 0 and 1.
                connectedHostEnd = (connectedHostEnd + 1) % 2;
            }
            return tButtFrame.GetSideSegment(connectedHostEnd == 0 ? FrameSide.SideLeft : FrameSide.SideRight);
        }

        /// <summary>
        /// Expands a plate block into numbered rows, one per JoinItemDefinition entry, each
        /// carrying the split data of its item. For items A (count 2) and B (count 1) the rows are
        /// 0:A/data[0], 1:A/data[0], 2:B/data[1].
        /// </summary>
        private List<PlateAndSplitSettings> MapPlatesToSplitPlateSettingsOneToOne(PlateSplitShortenSettings plateSplitSettings, PlateSettings plateSettings)
        {
            var result = new List<PlateAndSplitSettings>();
            var plateRowNumber = 0;
            var plateIndex = 0;
            foreach (CustomJoinItemWithType plate in plateSettings.Block.Definition.Items)
            {
                for (int j = 0; j < plate.JoinItemDefinition.Count; j++)
                {
                    // PlateSplitData is indexed per item, not per row, so it needs at least one
                    // entry per block item; a shorter list throws, and the caller's catch absorbs
                    // the exception.
                    result.Add(new PlateAndSplitSettings(plateRowNumber, plate, plateSplitSettings.PlateSplitData[plateIndex]));
                    plateRowNumber++;
                }
                plateIndex++;
            }

            return result;
        }

        /// <summary>
        /// Re-expands another block into rows and gives each row the split of the same-numbered row
        /// from the first list. Plate items come from this second block. E.g. a first list with
        /// rows 0 to 2 and a second block of 2 rows gives rows 0 and 1.
        /// </summary>
        private List<PlateAndSplitSettings> MapPlatesToSplitPlateSettings(List<PlateAndSplitSettings> plateSplitSettingsOfTButt, PlateSettings plateSettings)
        {
            var result = new List<PlateAndSplitSettings>();
            var plateRowNumber = 0;
            foreach (CustomJoinItemWithType plate in plateSettings.Block.Definition.Items)
            {
                for (int j = 0; j < plate.JoinItemDefinition.Count; j++)
                {
                    // Lookup is by row number, taking the first match; a row with no counterpart
                    // is left out.
                    FrameJoinSplitData split = plateSplitSettingsOfTButt.FirstOrDefault(x => x.PlateRowNumber == plateRowNumber)?.Split;
                    if (split != null)
                    {
                        result.Add(new PlateAndSplitSettings(plateRowNumber, plate, split));
                    }
                     
                    // The counter advances even for skipped rows, so row numbers stay aligned with
                    // the block's own order.
                    plateRowNumber++;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates one numbered-plate split on the given plane, tagged with Wall0's UniqueId, the
        /// row number and a top or bottom flag, which is how the updater matches it to a plate row.
        /// </summary>
        private SegmentSplitInfo GetSplitInfo(int plateRowNumber, bool isTop, WallJoinInfo connectionInfo, FrameDatumPlane tButtProfilePlane)
        {
            var res = new SegmentSplitInfo
            {
                        SplitPlateType = SplitPlateTypes.OneWithNumber,
                        SplitPlane = tButtProfilePlane,
                        SplitOffset = Frame.GetTop_Plate_h()
            };
            res.Settings.Add(SettingsConstants.TJoinnerUID, connectionInfo.Wall0.UniqueId);
            res.Settings.Add(SettingsConstants.PlateRowNumber, plateRowNumber);
            res.Settings.Add(isTop ? SettingsConstants.SplitTop : SettingsConstants.SplitBottom, true);
            return res;
        }

        /// <summary>
        /// Gate shared by the four Validate methods: both frames present, tFrame's split-by-T-butt
        /// setting on, a count-and-height check between the two frames, and tFrame splittable. They
        /// differ only in which TopBottomExtender check they call.
        /// </summary>
        private bool ValidateTop(TotalFrame tFrame, TotalFrame tButFrame)
        {
            return tFrame != null &&
                   tButFrame != null &&
                   TJoinPanelSplitterFactory.SplitTConnectionByTButtSettings(tFrame) &&
                   TopBottomExtender.ValidateForExtendingTopCountAndHeight(tFrame, tButFrame, 1) &&
                   IsConnectedFrameSplittable(tFrame);
        }

        /// <summary>
        /// Top cover variant; its count-and-height check takes no row count argument.
        /// </summary>
        private bool ValidateTopPad(TotalFrame tFrame, TotalFrame tButFrame)
        {
            return tFrame != null &&
                   tButFrame != null &&
                   TJoinPanelSplitterFactory.SplitTConnectionByTButtSettings(tFrame) &&
                   TopBottomExtender.ValidateForExtendingTopCoverCountAndHeight(tFrame, tButFrame) &&
                   IsConnectedFrameSplittable(tFrame);
        }

        /// <summary>
        /// Bottom plate variant, passing 1 to the count-and-height check as the top variant does.
        /// </summary>
        private bool ValidateBottom(TotalFrame tFrame, TotalFrame tButFrame)
        {
            return tFrame != null &&
                   tButFrame != null &&
                   TJoinPanelSplitterFactory.SplitTConnectionByTButtSettings(tFrame) &&
                   TopBottomExtender.ValidateForExtendingBottomCountAndHeight(tFrame, tButFrame, 1) &&
                   IsConnectedFrameSplittable(tFrame);
        }

        /// <summary>
        /// Bottom pad variant using the pad-specific count-and-height check.
        /// </summary>
        private bool ValidateBottomPad(TotalFrame tFrame, TotalFrame tButFrame)
        {
            return tFrame != null &&
                   tButFrame != null &&
                   TJoinPanelSplitterFactory.SplitTConnectionByTButtSettings(tFrame) &&
                   TopBottomExtender.ValidateForExtendingBottomCountAndHeightForPad(tFrame, tButFrame) &&
                   IsConnectedFrameSplittable(tFrame);
        }

        /// <summary>
        /// One plate row paired with its block item and the split settings that apply to it.
        /// </summary>
        private class PlateAndSplitSettings
        {
            /// <summary>
            /// Settable because the cover loops shift it past the plate rows after mapping.
            /// </summary>
            public int PlateRowNumber { get; set; }
            public CustomJoinItemWithType Plate { get; set; }
            public FrameJoinSplitData Split { get; set; }

            public PlateAndSplitSettings(int plateRowNumber, CustomJoinItemWithType plate, FrameJoinSplitData split)
            {
                PlateRowNumber = plateRowNumber;
                Plate = plate;
                Split = split;
            }
        }
    }
}
