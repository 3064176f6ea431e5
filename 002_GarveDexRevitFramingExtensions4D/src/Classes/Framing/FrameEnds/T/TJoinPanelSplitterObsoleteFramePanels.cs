/*
 * Keeps the older T join splitting for frames that do not use frame panels. ExtendToAndSplit
 * returns without acting when the current frame has FramePanels set, and otherwise runs the base
 * sequence. That sequence calls the overridden ExtendTop below and the base class's private
 * ExtendBottom. The top pass folds its checks on Wall1's frame into ValidateTop, finds that frame
 * through GetConnectingFrame and works on the stored Doc.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using System;
using System.Linq;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions.BID.WallJoins.Enums;
using GarveDex.ElementUtils;
namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    public class TJoinPanelSplitterObsoleteFramePanels : TJoinPanelSplitterBase
    {
        public TJoinPanelSplitterObsoleteFramePanels(TotalFrame frame, CoreConnectionInfo connectionInfo, HostObjectProfileInLayer wallsProfile, Document doc) :
            base(frame, connectionInfo, wallsProfile, doc)
        {            
        }

        public override void ExtendToAndSplit()
        {
            try
            {
                // The factory already picks this class only when FramePanels is off. This check
                // keeps a directly constructed instance from acting on panel frames.
                if (!Frame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels)
                {
                    base.ExtendToAndSplit();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same entry conditions as the base top pass: a corner or L shape join, an F join
        /// on Wall0 and a T join on Wall1, and the current frame passing the top or top cover
        /// check.
        /// </summary>
        protected override void ExtendTop(WallJoinInfo connectionInfo, XYZ coreEndPoint)
        {
            try
            {
                if (connectionInfo != null && connectionInfo.ConnectionType == WallConnectionType.CornerOrLShape
                    && WallJoinTypeUtils.IsFJoin(connectionInfo.Wall0JoinType)
                    && connectionInfo.Wall1JoinType == WallJoinType.T)
                {
                    if (TopBottomExtender.ValidateForExtendingTop(Frame, 1) || TopBottomExtender.ValidateForExtendingTopCover(Frame))
                    {
                        var intersectingLayer = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo.Wall1, CurrentWallProfile.NeededLayer).GetCurrentLayer();
                        if (intersectingLayer != null)
                        {
                            var connectingFrame = GetConnectingFrame(connectionInfo, intersectingLayer);

                            // ValidateTop also covers a null frame, so splitInfo and the later
                            // calls never see a missing Wall1 frame.
                            if (ValidateTop(connectingFrame))
                            {
                                var splitInfo = new SegmentSplitInfo
                                {
                                    SplitPlateType = SplitPlateTypes.OneWithNumber,
                                    SplitPlane = CurrentWallProfile.ProfilePlane,
                                    SplitOffset = PlateFrameExtensionUtils.GetTop_Plate_h(Frame),
                                };
                                splitInfo.Settings.Add(SettingsConstants.PlateRowNumber, 0);
                                splitInfo.Settings.Add(SettingsConstants.TJoinnerUID, connectionInfo.Wall0.UniqueId);
                                splitInfo.Settings.Add(SettingsConstants.SplitTop, true);
                                // Unlike the base, the bottom split depends only on the paired
                                // bottom check, not the bottom pad check.
                                splitInfo.Settings.Add(SettingsConstants.SplitBottom, TopBottomExtender.ValidateForExtendingBottom(Frame, connectingFrame));

                                string lenghtenEndCurrent;
                                var currentFrameBeams = GetBeamsForExtendingTop(Frame, Doc, out lenghtenEndCurrent, coreEndPoint);

                                var angle1 = VectorUtils.GetVectorOfCurve(LocationUtils.GetLocationCurveCurve(connectionInfo.Wall0)).GetMinAngle(connectionInfo.Wall1.GetHostObjectNormal());
                                // Worked example: a Wall1 top plate height of 0.125 at an angle of
                                // 60 degrees, with a cosine of 0.5, lengthens the beams by 0.25.
                                var extendDistance = PlateFrameExtensionUtils.GetTop_Plate_h(connectingFrame) / Math.Cos(angle1);

                                Action<Element> editFJoinnerBeamLength = (x) => ParameterUtilsAc.SetParameterValue(x, lenghtenEndCurrent, extendDistance);
                                currentFrameBeams.ForEach(x => x.SetParameterValue(lenghtenEndCurrent, extendDistance));

                                // This uses the FramingUpdater constructor without the final false
                                // argument that the base passes.
                                var framingUpdater = new FramingUpdater(connectionInfo.Wall1.Document, new FramingHost(connectionInfo.Wall1), intersectingLayer, connectingFrame.GetConfigurationType());
                                framingUpdater.UpdateFrame(connectingFrame, false, splitInfo);

                                Classes.Cache.GlobalCache.CacheManager.Set("HostFramesModifiedRefreshIfCollectedFrameInfoPrior-" + connectionInfo.Wall1.UniqueId, true);
                                currentFrameBeams.ForEach(editFJoinnerBeamLength);
                                Doc.RegenerateDocument();
                                // The length is applied again after regeneration so the beams
                                // still carry it once the document has been rebuilt.
                                currentFrameBeams.ForEach(editFJoinnerBeamLength);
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
        /// The checks run left to right and stop at the first failure. The null check comes first,
        /// followed by the top check, the FramePanels check, the paired top check, the V join check
        /// and finally a check that Wall1's frame has top plate segments.
        /// </summary>
        private bool ValidateTop(TotalFrame connectingFrame)
        {
            return connectingFrame != null && TopBottomExtender.ValidateForExtendingTop(connectingFrame, 1) && !connectingFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels &&
                TopBottomExtender.ValidateForExtendingTop(Frame, connectingFrame) && IsConnectedFrameSplittable(connectingFrame) && connectingFrame.GetTopPlateSegments().Any();
        }
    }
}
