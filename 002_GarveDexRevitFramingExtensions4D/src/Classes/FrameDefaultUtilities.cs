/*
 * Resets framing to the default configuration held in the configuration repository, either for
 * whole walls or for one opening across a host's frames. ChangeWallFramingToDefault resolves a
 * configuration for each frame from the host type's layer link info and applies it in memory
 * through SetDefaultSettingsToFrame. It then regenerates the frame inside a global transaction.
 * ChangeOpeningToDefault refreshes each frame's openings, applies defaults only to the opening
 * matching the given uid through ApplySettingsToOpening, and regenerates the frame. Both methods
 * drive a cancellable progress bar and pass hosts whose frames lack a main layer to the caller's
 * callback instead of updating them. Both report Succeeded, Cancelled or Failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.ElementUtils;
using GarveDex.ProgressBar;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.Search;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Document = Autodesk.Revit.DB.Document;

namespace GarveDex.Revit.FramingExtensions4D.Classes
{
    public static class FrameDefaultUtilities
    {
        #region "change to default"

        /// <summary>
        /// change one or wallss frames to default
        /// </summary>
        /// <param name="selectedWalls"></param>
        /// <param name="uiDoc"></param>
        public static Result ChangeWallFramingToDefault(List<WallAndFrames> selectedWalls, UIDocument uiDoc,
            Action<FramingHost> frameHostStructureChanged)
        {
            // Stays Succeeded when there is nothing to process; only a caught exception turns it
            // into Failed, while cancellation returns directly from inside the loops.
            Result result = Result.Succeeded;
            try
            {
                // An empty list returns Succeeded without showing progress; a null list throws
                // here and ends as Failed.
                if (selectedWalls.Count > 0)
                {
                    // Walls, and so the progress numbering, are handled in the order
                    // SortByLevelAndId returns.
                    selectedWalls = SortUtilities.SortByLevelAndId(selectedWalls);

                    SelectionUtils.ClearSelection(uiDoc);

                    // One repository instance serves every wall and frame in the loop.
                    var wpRep = WallPlusConfigRepository.GetConfigurationsRepository();

                    Progress.Show(
                        FramingLocalizationUtils.GetString("messageChangingWallFrameConfiguration"),
                        true,
                        false);

                    // The cancel flag set through this button is polled after every frame and
                    // again after every wall.
                    Progress.ShowCancelButton();

                    // Counts only frames that reach the status line; frames of skipped walls are
                    // never counted, so the final number can stay below tfCount.
                    var tfCounter = 0;

                    // total frame count
                    int tfCount = selectedWalls.Sum(x => x?.Frames?.Count ?? 0);

                    foreach (var selWall in selectedWalls)
                    {
                        // Layer link info comes from the parent host's type; when it is null the
                        // whole wall is skipped, but the cancel check below still runs.
                        var layersConfigUpdated = Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                            HostObjectUtilities.GetHostObjectType(selWall.FrameHost.ParentHost),
                            null);
                        if (layersConfigUpdated != null)
                        {
                            var frs = selWall.Frames;


                            if (frs != null && frs.Count > 0)
                            {
                                // A frame without a main layer cannot be matched to a
                                // configuration, so the progress bar is hidden while the caller's
                                // callback handles the host, then shown again. The wall is skipped
                                // and processing goes on with the next wall.
                                if (frs.Any(x => x.LayerInfo.MainLayer == null))
                                {
                                    Progress.Hide(false);
                                    frameHostStructureChanged(selWall.FrameHost);
                                    Progress.Show(false);

                                    continue;
                                }

                                foreach (var fr in frs)
                                {
                                    // Pre-increment makes the first frame read as number 1.
                                    Progress.SetStatus(
                                        String.Format(
                                            FramingLocalizationUtils.GetString(
                                                "messageUpdatingMultipleFrames"),
                                            ++tfCounter,
                                            tfCount,
                                            selWall.FrameHost.ParentHost.Id.IntOrLong(),
                                            selWall.FrameHost.DirectFrameHost.GetMark()));

                                    // Null frames or frames without CommonWallFrameInfo advance
                                    // the counter but are left unchanged.
                                    if (fr != null && fr.CommonWallFrameInfo != null)
                                    {
                                        //find the lastt saved settings for the wall
                                        var wfLink = layersConfigUpdated.FindInConfig(uiDoc.Document, fr.LayerInfo.MainLayer);

                                        if (wfLink != null)
                                        {


                                            // get the selected configuration info
                                            var wfConfigInfo = wpRep.GetConfiguration(wfLink);

                                            // For a variable framing link, the frame's own initial
                                            // configuration takes priority over the one the link
                                            // names.
                                            if (wfLink.IsFramingConfigVariable())
                                            {
                                                wfConfigInfo = wpRep.GetConfiguration(fr.CommonWallFrameInfo.InitialConfigurationName);
                                            }

                                            // Falls back to the link's configuration when the
                                            // initial configuration name finds nothing.
                                            if (wfConfigInfo == null)
                                                wfConfigInfo = wpRep.GetConfiguration(wfLink);

                                            if (wfConfigInfo != null)
                                            {
                                                wfConfigInfo.IsAllTypesValid(
                                                    uiDoc.Document,
                                                    GLOBAL_SETTINGS.GlobalBeamsCache,
                                                    GLOBAL_SETTINGS.GlobalDetailsStatic);

                                                //set wall frame defult in wrapper
                                                SetDefaultSettingsToFrame(uiDoc.Document, fr, selWall.FrameHost.ParentHost, wfConfigInfo,
                                                    true);

                                                // Defaults were set on the frame object before this
                                                // point, so only the graphic regeneration runs
                                                // inside the transaction. The finally block commits
                                                // even when UpdateFrame throws, and that exception
                                                // then reaches the outer catch as Failed.
                                                GlobalTransaction.StartTransaction();

                                                try
                                                {

                                                    //update wall frame graphics
                                                    FramingUpdater frameUpdater = new FramingUpdater(selWall.FrameHost, fr);
                                                    frameUpdater.UpdateFrame(fr);
                                                }
                                                finally
                                                {
                                                    GlobalTransaction.CommitTransactionWallPlus();
                                                }

                                            }
                                        }

                                    }

                                    // Cancelling returns after the current frame; frames already
                                    // committed keep their new state and the outer finally hides
                                    // the progress bar.
                                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                                    {
                                        return Result.Cancelled;
                                    }
                                }

                                // refresh current view
                                uiDoc.RefreshActiveView();
                            }
                        }

                        // Also catches a cancel while walls are skipped, since those walls never
                        // reach the per-frame check.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops all remaining walls; transactions committed before it stay in
                // place.
                result = Result.Failed;
            }
            finally
            {
                // needed to respond to possible excpon on progress bar
                if (Progress.IsShown)
                {
                    // Runs on every exit, including the early Cancelled returns, so the progress
                    // bar never stays open.
                    Progress.Hide();
                }
            }
            



            return result;
        }

        /// <summary>
        /// This is adde to corrn function. it changes only selected opening in the array frames
        /// not all openings in the wall.
        /// </summary>
        /// <param name="selectedFrame"></param>
        /// <param name="openingUid"></param>
        /// <param name="uiDoc"></param>
        /// <param name="wallStructureChanged"></param>
        /// <returns></returns>
        public static Result ChangeOpeningToDefault(WallAndFrames selectedFrame, string openingUid, UIDocument uiDoc,
            Action<FramingHost> wallStructureChanged)
        {
            // A blank uid or a frame set with no frames leaves this as Succeeded without any
            // change.
            Result result = Result.Succeeded;
            try
            {

                if (!string.IsNullOrWhiteSpace(openingUid)
                    && selectedFrame != null
                    && selectedFrame.Frames != null
                    && selectedFrame.Frames.Count > 0)
                {
                    SelectionUtils.ClearSelection(uiDoc);

                    Progress.Show(
                        FramingLocalizationUtils.GetString("messageChangingOpeningConfiguration"),
                        true,
                        false);

                    Progress.ShowCancelButton();

                    var tfCounter = 0;

                    //repository to get default settings for wall frame
                    WallPlusConfigRepository wpRep = WallPlusConfigRepository.GetConfigurationsRepository();

                    // Only one host is involved, so its link info is fetched once for all frames.
                    var layersConfigUpdated = Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                        HostObjectUtilities.GetHostObjectType(selectedFrame.FrameHost.ParentHost),
                        null);
                    if (layersConfigUpdated != null)
                    {
                        var frs = selectedFrame.Frames ;

                        // Unlike the wall method, a missing main layer ends the whole call as
                        // Cancelled after the callback, before any frame is touched.
                        if (frs != null && frs.Count > 0
                                        && frs.Any(x => x.LayerInfo.MainLayer == null))
                        {
                            Progress.Hide(false);
                            wallStructureChanged(selectedFrame.FrameHost);
                            Progress.Show(false);

                            return Result.Cancelled;
                        }

                        // Every frame of the host is processed, because the opening is located
                        // within each frame by its uid.
                        foreach (var fr in frs)
                        {
                            // Frames whose main layer has no link are skipped silently and do not
                            // advance the counter.
                            var wfLink = layersConfigUpdated.FindInConfig(uiDoc.Document, fr.LayerInfo.MainLayer);

                            if (wfLink != null)
                            {
                                // get the selected configuration info
                                var wfConfigInfo = wpRep.GetConfiguration(wfLink);

                                if(wfConfigInfo != null)
                                {
                                    wfConfigInfo.IsAllTypesValid(
                                        uiDoc.Document,
                                        GLOBAL_SETTINGS.GlobalBeamsCache,
                                        GLOBAL_SETTINGS.GlobalDetailsStatic);

                                    // The numerator counts only frames that have a configuration,
                                    // but the denominator is the total frame count; with three
                                    // frames and one lacking a configuration the status ends at "2
                                    // of 3".
                                    Progress.SetStatus(
                                        String.Format(
                                            Ac.Mui.Localization.GetString(
                                                "messageUpdatingMultipleOpeningFrames"),
                                            ++tfCounter,
                                            selectedFrame.Frames.Count));

                                    if (fr != null && fr.CommonWallFrameInfo != null)
                                    {
                                        // A single transaction covers the opening recalculation,
                                        // the info refresh, the settings and the regeneration for
                                        // this frame.
                                        GlobalTransaction.StartTransaction();

                                        try
                                        {
                                            //find profile in layer in frame's host
                                            var profileInLayer =
                                                HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(
                                                    selectedFrame.FrameHost, fr.LayerInfo.MainLayer,
                                                    fr.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile,
                                                    null);

                                            // Joined openings are recalculated and every opening's
                                            // info is refreshed before the search. The search and
                                            // the new defaults therefore work on current opening
                                            // data.
                                            FrameOpeningUtils.RecalculateJoinedOpenings(fr.FrameOpenings,
                                                fr, selectedFrame.FrameHost, profileInLayer.ProfilePlane, false);

                                            foreach (var FOpening in fr.FrameOpenings)
                                            {
                                                FOpening.UpdateInfo(selectedFrame.FrameHost.Document, fr, profileInLayer, null);
                                            }

                                            // A null result is ignored by the null check in
                                            // ApplySettingsToOpening, and the frame is still
                                            // regenerated.
                                            var frOpening = fr.SearchOpening(openingUid, selectedFrame.FrameHost);

                                            // byWallLink true marks a joined opening to be updated
                                            // by the wall link.
                                            ApplySettingsToOpening(frOpening, selectedFrame.FrameHost, fr, wfConfigInfo, true);
                                            

                                            //update the frames
                                            FramingUpdater frameUpdater =
                                                new FramingUpdater(selectedFrame.FrameHost, fr);
                                            frameUpdater.UpdateFrame(fr);
                                        }
                                        finally
                                        {
                                            GlobalTransaction.CommitTransactionWallPlus();
                                        }


                                        // Cancelling stops after the current frame's transaction
                                        // has been committed.
                                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                                        {
                                            return Result.Cancelled;
                                        }
                                    }

                                    // refresh current view
                                    uiDoc.RefreshActiveView();
                                }

                                
                            }
                        }


                       
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the call as Failed; frames committed earlier are kept.
                result = Result.Failed;
            }
            finally
            {
                // needed to respond toimmediatee in changing UI
                if (Progress.IsShown)
                {
                    // Hides the progress bar on every exit path, including the early returns.
                    Progress.Hide();
                }
            }

            return result;
        }

        /// <summary>
        /// Applies a default configuration to a frame in memory only and opens no transaction, so
        /// callers regenerate the frame afterwards, as both methods above do. Frame defaults go
        /// first. Openings follow when applyToOpenings is set. Then come T joins and side segments,
        /// each inside its own try that discards errors, so one failing step does not block the
        /// rest. Noggings and braces come last, outside those inner tries, so their exceptions
        /// reach the caller.
        /// </summary>
        public static void SetDefaultSettingsToFrame(Autodesk.Revit.DB.Document doc, TotalFrame frame, HostObject host, DefaultFrameInfo defaultSettings, bool applyToOpenings, bool applyRealDefaults = false)
        {
            try
            {
                // Base frame defaults are set before openings, joins and ends, which all read from
                // defaultSettings as well.
                frame.SetDefault(defaultSettings, applyRealDefaults, true, true);

                // frame's openings
                if (applyToOpenings && frame.HasFrameOpenings())
                {
                    foreach (var fOpening in frame.FrameOpenings)
                    {
                        if (fOpening != null)
                        {
                            // The frame host is resolved from the frame's CommonWallFrameInfo for
                            // each opening rather than from the host parameter.
                            ApplySettingsToOpening(fOpening, frame.CommonWallFrameInfo.GetFrameHost(doc), frame,
                                defaultSettings, true);
                        }
                    }
                }

                try
                {
                    // frame's T joins
                    if (frame.TJoinsManger?.TJoins != null)
                    {
                        foreach (var split in frame.TJoinsManger.TJoins)
                        {
                            // Each T join gets the T connection configuration that matches the
                            // wall it connects to.
                            split.ConnectionConfig = defaultSettings.DefaultWallFrame
                                .TConnectionConfiguration
                                .PickTConfig(split.GetConnectorWall(doc));
                        }

                    }
                }
                catch
                {

                }

                try
                {
                    // frame's end segments
                    if (frame.SideSegments != null)
                    {
                        // Each side takes its end type from its join type and then builds its
                        // connection configuration against the connected wall; "host as Wall"
                        // passes null when the host is not a Wall.
                        foreach (var side in frame.SideSegments)
                        {
                            //find the end types for both sides of frame
                            side.EndType =
                                defaultSettings.DefaultWallFrame.GetFrameEndType(side.JoinType);

                            //init joint config
                            side.InitConnectionConfig(defaultSettings.DefaultWallFrame,
                                side.GetConnectedWall(host as Wall));
                        }

                        // find floating and wrong frame end types and flip splitted joins if one is wrong
                        FrameEndsCalculator.FlipFsplitedJoinsIfNeeded(frame, doc);
                    }
                }
                catch
                {

                }

                //init noggings
                NoggingsManagerUtils.InitAllNoggingsManagers(
                    null,
                    frame,
                    defaultSettings,
                    doc,
                    true);

                // Individual brace instances are reset before brace group instances.
                frame.SetDefaultSettingsToBraceInstances(defaultSettings);
                frame.SetDefaultSettingsToBraceGroupInstances(defaultSettings);
            }
            catch
            {
                // Rethrowing keeps the original stack trace, so failures from the frame, opening,
                // nogging and brace steps reach the caller unchanged.
                throw;
            }
        }


        /// <summary>
        /// A null opening is ignored. Settings are computed from the frame's window configuration
        /// data, the host, the opening itself and its width, then applied by
        /// FrameOpeningSettingsApplier.
        /// </summary>
        public static void ApplySettingsToOpening(FrameOpening fOpening, FramingHost frameHost, 
            TotalFrame frame, DefaultFrameInfo defaultLayerSettings, bool byWallLink = false)
        {
            if (fOpening != null)
            {
                var windowConfigurationData = frame.GetFrameConfigurationData(frameHost, WallOpeningType.Window);

                FrameOpeningSettingsApplier.ApplyDefault(
                    fOpening,
                    defaultLayerSettings.GetDefaultOpeningFramingSettings(frame, windowConfigurationData, frameHost, fOpening, frameHost.Document, fOpening.OpeningInfo.Width),
                    frameHost.Document,
                    frame);

                // The non-short-circuit & evaluates both sides; with byWallLink false the joined
                // opening is never flagged.
                if (fOpening.IsJoinedOpening()& byWallLink)
                {
                    fOpening.JoinedOpening.UpdateOpeningByWallLink = true;


                }

            }
        }

        #endregion
    }
}
