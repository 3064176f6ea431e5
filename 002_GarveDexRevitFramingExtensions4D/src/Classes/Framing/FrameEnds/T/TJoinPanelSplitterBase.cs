/*
 * Extends the top and bottom plates of a wall frame at a join where Wall0 has an F join and Wall1
 * a T join, and splits the plates of Wall1's frame at that point. ExtendToAndSplit checks the core
 * start and core end and, for each 90 degree connection, runs ExtendTop and then ExtendBottom,
 * making both top passes before either bottom pass. Each pass finds Wall1's frame in the matching
 * layer and lengthens the current frame's beams by that frame's plate height, corrected for the
 * angle. It then has a FramingUpdater rebuild Wall1's frame with a split, flags Wall1 in the
 * global cache and regenerates the document. Every step swallows its exceptions, so one failed
 * pass does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions.BID.WallJoins.Enums;
using GlobalCache = GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.ElementUtils;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    /// <summary>
    /// Holds the frame being extended, the connection data for both core ends, the current wall's
    /// profile in its layer and the document. Subclasses can override ExtendToAndSplit and
    /// ExtendTop, but ExtendBottom is private, so every variant uses this bottom logic.
    /// </summary>
    public class TJoinPanelSplitterBase
    {
        protected TotalFrame Frame { get; set; }

        /// <summary>
        /// Supplies the 90 degree flags, the WallJoinInfo and the core point for each end of the
        /// wall core.
        /// </summary>
        protected CoreConnectionInfo ConnectionInfo { get; set; }

        /// <summary>
        /// Gives the layer used to find the matching frame in Wall1 and the plane the split is made
        /// on.
        /// </summary>
        protected HostObjectProfileInLayer CurrentWallProfile { get; set; }

        protected Document Doc { get; set; }

        public TJoinPanelSplitterBase(TotalFrame frame, CoreConnectionInfo connectionInfo, HostObjectProfileInLayer wallsProfile, Document doc)
        {
            Frame = frame;
            ConnectionInfo = connectionInfo;
            CurrentWallProfile = wallsProfile;
            Doc = doc;
        }

        /// <summary>
        /// Runs the top pass for the start and end before any bottom pass. Ends whose connection is
        /// not 90 degrees are skipped, and each ExtendTop or ExtendBottom call catches its own
        /// exceptions.
        /// </summary>
        public virtual void ExtendToAndSplit()
        {
            try
            {
                if (ConnectionInfo.IsCoreStart90DegreeConnection)
                {
                    ExtendTop(ConnectionInfo.CoreStartInfo, ConnectionInfo.CoreStart);
                }

                if (ConnectionInfo.IsCoreEnd90DegreeConnection)
                {
                    ExtendTop(ConnectionInfo.CoreEndInfo, ConnectionInfo.CoreEnd);
                }

                if (ConnectionInfo.IsCoreStart90DegreeConnection)
                {
                    ExtendBottom(ConnectionInfo.CoreStartInfo, ConnectionInfo.CoreStart);
                }

                if (ConnectionInfo.IsCoreEnd90DegreeConnection)
                {
                    ExtendBottom(ConnectionInfo.CoreEndInfo, ConnectionInfo.CoreEnd);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Acts only when the connection is a corner or L shape, Wall0's join is an F join and
        /// Wall1's join is T. The current frame must pass either the top check or the top cover
        /// check.
        /// </summary>
        protected virtual void ExtendTop(WallJoinInfo connectionInfo, XYZ coreEndPoint)
        {
            try
            {
                if (connectionInfo != null && connectionInfo.ConnectionType == WallConnectionType.CornerOrLShape
                    && WallJoinTypeUtils.IsFJoin(connectionInfo.Wall0JoinType)
                    && connectionInfo.Wall1JoinType == WallJoinType.T)
                {
                    if (TopBottomExtender.ValidateForExtendingTop(Frame, 1) || TopBottomExtender.ValidateForExtendingTopCover(Frame))
                    {
                        // Looks up Wall1's profile in the same layer as the current wall, so the
                        // split is applied to the frame of the layer that is actually met.
                        var wall1LayerInfo = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo.Wall1, CurrentWallProfile.NeededLayer);
                        var intersectingLayer = wall1LayerInfo.GetCurrentLayer();
                        if (intersectingLayer != null)
                        {
                            var doc = connectionInfo.Wall1.Document;
                            // Picks the first Wall1 frame whose layer info equals the intersecting
                            // layer. A null list or no match ends the pass.
                            var connectingFrame = connectionInfo.Wall1.GetTotalFramesFromElement()?.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo, intersectingLayer));

                            if (connectingFrame != null && TopBottomExtender.ValidateForExtendingTop(connectingFrame, 1))
                            {
                                // Splitting is skipped when Wall1's frame uses frame panels, when
                                // the two frames fail the paired top check, or when
                                // IsConnectedFrameSplittable rejects Wall1's frame.
                                if (!connectingFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels &&
                                    TopBottomExtender.ValidateForExtendingTop(Frame, connectingFrame) && IsConnectedFrameSplittable(connectingFrame))
                                {
                                    // Continues only when Wall1's frame has at least one top plate
                                    // segment.
                                    var topPlate = connectingFrame.GetTopPlateSegments().LastOrDefault();
                                if (topPlate != null)
                                    {
                                        // The split lies on the current wall's profile plane,
                                        // offset by the current frame's top plate height, and is
                                        // tagged with plate row 0 and Wall0's UniqueId.
                                        var splitInfo = new SegmentSplitInfo
                                        {
                                            SplitPlateType = SplitPlateTypes.OneWithNumber,
                                            SplitPlane = CurrentWallProfile.ProfilePlane,
                                            SplitOffset = PlateFrameExtensionUtils.GetTop_Plate_h(Frame),
                                        };
                                        splitInfo.Settings.Add(SettingsConstants.PlateRowNumber, 0);
                                        splitInfo.Settings.Add(SettingsConstants.TJoinnerUID, connectionInfo.Wall0.UniqueId);
                                        splitInfo.Settings.Add(SettingsConstants.SplitTop, true);
                                        // The bottom plates of Wall1's frame are also marked for
                                        // splitting when the frames pass either the bottom check
                                        // or the bottom pad check.
                                        splitInfo.Settings.Add(SettingsConstants.SplitBottom, TopBottomExtender.ValidateForExtendingBottom(Frame, connectingFrame) || TopBottomExtender.ValidateForExtendingBottomPad(Frame, connectingFrame));

                                        string lenghtenEndCurrent;
                                        // Returns the current frame's beams to lengthen near
                                        // coreEndPoint and the name of the parameter that sets the
                                        // end to lengthen.
                                        var currentFrameBeams = GetBeamsForExtendingTop(Frame, doc, out lenghtenEndCurrent, coreEndPoint);

                                        var angle1 = VectorUtils.GetVectorOfCurve(LocationUtils.GetLocationCurveCurve(connectionInfo.Wall0)).GetMinAngle(connectionInfo.Wall1.GetHostObjectNormal());
                                        // Divides Wall1's top plate height by the cosine of the
                                        // angle between Wall0's direction and Wall1's normal, in
                                        // radians as Math.Cos expects. For example, a height of
                                        // 0.125 gives 0.125 at an angle of 0, and 0.25 at 60
                                        // degrees, where the cosine is 0.5.
                                        var extendDistance = PlateFrameExtensionUtils.GetTop_Plate_h(connectingFrame) / Math.Cos(angle1);

                                    Action<Element> editFJoinnerBeamLength = (x) => ParameterUtilsAc.SetParameterValue(x, lenghtenEndCurrent, extendDistance);
                                        // The length is set before the update, again after it, and
                                        // once more after regeneration, so the beams carry it at
                                        // each of these stages.
                                        currentFrameBeams.ForEach(x => x.SetParameterValue(lenghtenEndCurrent, extendDistance));

                                        var framingUpdater = new FramingUpdater(connectionInfo.Wall1.Document, new FramingHost(connectionInfo.Wall1), intersectingLayer, connectingFrame.GetConfigurationType(), false);
                                        // Rebuilds Wall1's frame with splitInfo, which splits its
                                        // plates where the current frame meets it.
                                        framingUpdater.UpdateFrame(connectingFrame, false, splitInfo);

                                        // Records in the global cache, under a key built from
                                        // Wall1's UniqueId, that Wall1's frames were modified.
                                        GlobalCache.CacheManager.Set("HostFramesModifiedRefreshIfCollectedFrameInfoPrior-" + connectionInfo.Wall1.UniqueId, true);
                                        currentFrameBeams.ForEach(editFJoinnerBeamLength);
                                        doc.RegenerateDocument();
                                        currentFrameBeams.ForEach(editFJoinnerBeamLength);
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
        /// Returns false only when Wall1's frame has side segments and either of the first two uses
        /// a V join. It returns true for a null frame, for null side segments and when reading them
        /// throws, for example with fewer than two segments.
        /// </summary>
        protected bool IsConnectedFrameSplittable(TotalFrame connectingFrame)
        {
            try
            {
                if (connectingFrame?.SideSegments != null)
                {
                    if (!(connectingFrame.SideSegments[0].JoinType.IsVJoin() || connectingFrame.SideSegments[1].JoinType.IsVJoin()))
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Mirrors ExtendTop for the bottom plates. The current frame must pass either the bottom
        /// check with 2 or the bottom pad check with 1.
        /// </summary>
        private void ExtendBottom(WallJoinInfo connectionInfo, XYZ coreEndPoint)
        {
            try
            {
                if (connectionInfo != null && connectionInfo.ConnectionType == WallConnectionType.CornerOrLShape
                    && WallJoinTypeUtils.IsFJoin(connectionInfo.Wall0JoinType)
                    && connectionInfo.Wall1JoinType == WallJoinType.T)
                {
                    if (TopBottomExtender.ValidateForExtendingBottom(Frame, 2) ||
                        TopBottomExtender.ValidateForExtendingBottomPad(Frame, 1))
                    {
                        var wall1LayerInfo = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo.Wall1, CurrentWallProfile.NeededLayer);
                        var intersectingLayer = wall1LayerInfo.GetCurrentLayer();
                        if (intersectingLayer != null)
                        {
                            var doc = connectionInfo.Wall1.Document;
                            var connectingFrame = connectionInfo.Wall1.GetTotalFramesFromElement()?.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo, intersectingLayer));

                            if (connectingFrame != null)
                            {
                                // Because && binds tighter than ||, this passes when both bottom
                                // checks hold for Wall1's frame and the pair, or when both pad
                                // checks do.
                                if (TopBottomExtender.ValidateForExtendingBottom(connectingFrame, 2) &&
                                        TopBottomExtender.ValidateForExtendingBottom(Frame, connectingFrame) ||
                                    TopBottomExtender.ValidateForExtendingBottomPad(connectingFrame, 1) &&
                                        TopBottomExtender.ValidateForExtendingBottomPad(Frame, connectingFrame))
                                {
                                    if (!connectingFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels &&
                                     IsConnectedFrameSplittable(connectingFrame))
                                    {
                                        // The split is offset by the current frame's bottom plate
                                        // height. The top plates are also marked for splitting
                                        // when the paired top or top cover check passes.
                                        var splitInfo = new SegmentSplitInfo
                                        {
                                            SplitPlateType = SplitPlateTypes.OneWithNumber,
                                            SplitPlane = CurrentWallProfile.ProfilePlane,
                                            SplitOffset = PlateFrameExtensionUtils.GetBottom_Plate_h(Frame),
                                        };
                                        splitInfo.Settings.Add(SettingsConstants.PlateRowNumber, 0);
                                        splitInfo.Settings.Add(SettingsConstants.TJoinnerUID, connectionInfo.Wall0.UniqueId);
                                        splitInfo.Settings.Add(SettingsConstants.SplitTop, TopBottomExtender.ValidateForExtendingTop(Frame, connectingFrame) || TopBottomExtender.ValidateForExtendingTopCover(Frame, connectingFrame));
                                        splitInfo.Settings.Add(SettingsConstants.SplitBottom, true);
                                        
                                        string lenghtenEndCurrent;
                                        var currentFrameBeams = GetBeamsForExtendingBottom(Frame, doc, out lenghtenEndCurrent, coreEndPoint);

                                        var angle1 = VectorUtils.GetVectorOfCurve(LocationUtils.GetLocationCurveCurve(connectionInfo.Wall0)).GetMinAngle(connectionInfo.Wall1.GetHostObjectNormal());
                                        // This uses the same angle correction as the top pass,
                                        // applied to Wall1's bottom plate height.
                                        var extendDistance = PlateFrameExtensionUtils.GetBottom_Plate_h(connectingFrame) / Math.Cos(angle1);

                                        Action<Element> editFJoinnerBeamLength = (x) => ParameterUtilsAc.SetParameterValue(x, lenghtenEndCurrent, extendDistance);
                                        currentFrameBeams.ForEach(x => x.SetParameterValue(lenghtenEndCurrent, extendDistance));

                                        var framingUpdater = new FramingUpdater(connectionInfo.Wall1.Document, new FramingHost(connectionInfo.Wall1), intersectingLayer, connectingFrame.GetConfigurationType(), false);
                                        framingUpdater.UpdateFrame(connectingFrame, false, splitInfo);

                                        GlobalCache.CacheManager.Set("HostFramesModifiedRefreshIfCollectedFrameInfoPrior-" + connectionInfo.Wall1.UniqueId, true);
                                        // Unlike the top pass, the lengths are set only before the
                                        // update and after regeneration.
                                        doc.RegenerateDocument();
                                        currentFrameBeams.ForEach(editFJoinnerBeamLength);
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
        /// Takes the beam list from the first result of TopBottomExtender. If that call or the
        /// access throws, it returns an empty list and sets lengthenEnd to an empty string, so the
        /// later ForEach calls do nothing.
        /// </summary>
        protected List<FamilyInstance> GetBeamsForExtendingTop(TotalFrame currentFrame, Document doc, out string lengthenEnd, XYZ coreEndPoint)
        {
            try
            {
                return TopBottomExtender.GetBeamsForExtendingTop(currentFrame, doc, out lengthenEnd, coreEndPoint).FirstOrDefault().Item2;
            }
            catch
            {
            }
            lengthenEnd = string.Empty;
            return new List<FamilyInstance>();
        }

        /// <summary>
        /// Bottom counterpart of GetBeamsForExtendingTop, with the same empty result when an
        /// exception occurs.
        /// </summary>
        protected List<FamilyInstance> GetBeamsForExtendingBottom(TotalFrame currentFrame, Document doc, out string lengthenEnd, XYZ coreEndPoint)
        {
            try
            {
                return TopBottomExtender.GetBeamsForExtendingBottom(currentFrame, doc, out lengthenEnd, coreEndPoint).FirstOrDefault().Item2;
            }
            catch
            {
            }
            lengthenEnd = string.Empty;
            return new List<FamilyInstance>();
        }

        /// <summary>
        /// Finds Wall1's frame for the layer using the stored Doc rather than Wall1's own document.
        /// It returns null when there is no frame list or no frame matches.
        /// </summary>
        protected TotalFrame GetConnectingFrame(WallJoinInfo connectionInfo, CompoundStructureLayerInfo intersectingLayer)
        {
            return connectionInfo.Wall1.GetTotalFramesFromElement()?.Find(x => LayerComparer.IsEqual(Doc, x.LayerInfo, intersectingLayer));
        }
    }
}
