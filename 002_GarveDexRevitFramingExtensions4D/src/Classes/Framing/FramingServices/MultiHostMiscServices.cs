using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Ac.Mui;
using GarveDex.Common.UI;
using GarveDex.CommonControls.UI.GetValueViews;
using GarveDex.DataAnalytics.GoogleAnalytics;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.SelectionFilter;
using GarveDex.ProgressBar;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Actions;
using GarveDex.Revit.FramingExtensions4D.Classes.Bounding;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Enums;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows;
using Localization = Ac.Mui.Localization;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// Holds no state of its own; it reads and writes GLOBAL_SETTINGS and GLOBAL_STATE, and its command
/// methods return a Revit Result.
/// </summary>
public static class MultiHostMiscServices
{
    /// <summary>
    /// XML file names passed to BindWindowSettingsToFile for the whole-frame window and for the
    /// multiple-connections window; the single-join windows pass their own file names inline.
    /// </summary>
    const string EditFramingConfigWindowSettingsFilename = "EditFramingConfigurationWindowSettings.xml";
    const string ModifyMultipleConnectionsWindowSettingsFilename = $"ModifyMultipleConnectionsWindowSettings.xml";
    /// <summary>
    /// Sizes applied to each window just before its settings file is bound: 1160 by 750 for
    /// whole-frame editing, 1250 by 900 for connection and join editing.
    /// </summary>
    private const int DefaultEditFramingConfigWindowWidth = 1160;
    private const int DefaultEditFramingConfigWindowHeight = 750;
    private const int DefaultEditFramingConnectionsWindowWidth = 1250;
    private const int DefaultEditFramingConnectionsWindowHeight = 900;

    /// <summary>
    /// Opens the framing configuration window, or returns Failed when the global beam check returns
    /// false; either way dynamic assembly settings are applied afterwards when present.
    /// </summary>
    public static Result OpenFramingConfigurationWindow(Document doc)
    {
        // The shared cache is refreshed first because the window receives it through
        // GLOBAL_SETTINGS.GlobalBeamsCache; globalDetails is a separate result of the same
        // initializer called without the flag.
        GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(doc, true);
        var results = Result.Succeeded;
        var globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(doc);
        // globalDetails goes by ref, so the window below receives whatever this check leaves in
        // it, not necessarily the value built on the previous line.
        if (!GLOBAL_SETTINGS.IsAnyBeamPresentIfNoPromptToLoadAlsoInitDetails(doc, ref globalDetails))
        {
            results = Result.Failed;
        }
        else
        {
            results = new FramingConfigurationsShower().OpenFramingConfigurationWindow(GLOBAL_SETTINGS
                .GlobalBeamsCache, globalDetails, doc);
        }

        // Runs after the window call returns regardless of results, so a failed beam check still
        // reapplies the dynamic settings.
        if (GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS != null)
            GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS.ApplyDynamicSettings(doc);
        return results;
    }

    /// <summary>
    /// Picks a single frame through a stud, with middle frames checked, then opens the frame editor
    /// for the first frame found. When no frame is found it returns Succeeded without showing
    /// anything; an exception gives Failed.
    /// </summary>
    public static Result PromptToChangeFramingParameters(UIDocument uiDoc)
    {
        var result = Result.Succeeded;
        try
        {
            GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, true);
            var globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document);
            var wallAndFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out var selectedElement,
                checkMiddleFrame: true);
            // Cleared before the frame checks, so every return below leaves the Revit selection
            // empty.
            SelectionUtils.ClearSelection(uiDoc);
            if (wallAndFrame?.Frames != null && wallAndFrame.Frames.Count > 0)
            {
                // A first frame without a main layer is not opened: its host goes to
                // FrameActionUtils.FrameHostStructureChanged and the command returns Cancelled.
                if (wallAndFrame.Frames[0].LayerInfo.MainLayer == null)
                {
                    FrameActionUtils.FrameHostStructureChanged(wallAndFrame.FrameHost);
                    return Result.Cancelled;
                }

                // Only Frames[0] is edited; selectedElement is passed on so the window can
                // activate the tab of the picked element.
                return PromptToChangeFramingParameters(wallAndFrame.FrameHost, wallAndFrame.Frames[0],
                    GLOBAL_SETTINGS.GlobalBeamsCache, globalDetails, selectedElement);
            }
        }
        catch (Exception e)
        {
            //Report failure to the caller
            result = Result.Failed;
        }

        return result;
    }

    /// <summary>
    /// One pick decides which editor opens: an opening goes to OpeningModifyer, a frame to the
    /// frame editor, a join to PromptToChangeWallJoin. result starts as Failed and stays so when
    /// the type matches none of these, when a frame pick yields no frames, or when an exception is
    /// thrown.
    /// </summary>
    public static Result PromptToChangeFramingParametersFrameOpeningJoin(UIDocument uiDoc)
    {
        var result = Result.Failed;
        try
        {
            GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, true);
            var globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document);
            var frameType = WallStudSelectionManager.GetSingleFrameOrOpeningOrJoinFromStud(uiDoc,
                out var selectedElement, out string uid, out var wallAndFrame, out var selectedJoinElem,
                checkMiddleFrame: true);
            SelectionUtils.ClearSelection(uiDoc);
            // The opening branch also needs a non-empty uid, which names the opening inside the
            // frame for OpeningModifyer.
            if (frameType == FrameType.Opening && !string.IsNullOrEmpty(uid) && wallAndFrame != null &&
                wallAndFrame.FrameHost != null)
            {
                if (wallAndFrame.Frames[0].LayerInfo.MainLayer == null)
                {
                    FrameActionUtils.FrameHostStructureChanged(wallAndFrame.FrameHost);
                    return Result.Cancelled;
                }

                return new OpeningModifyer(uiDoc).PromptToChangeOpeningParameters(wallAndFrame, uid,
                    GLOBAL_SETTINGS.GlobalBeamsCache, selectedElement);
            }
            else if (frameType == FrameType.Frame)
            {
                if (wallAndFrame?.Frames != null && wallAndFrame.Frames.Count > 0)
                {
                    if (wallAndFrame.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(wallAndFrame.FrameHost);
                        return Result.Cancelled;
                    }

                    return PromptToChangeFramingParameters(wallAndFrame.FrameHost, wallAndFrame.Frames[0],
                        GLOBAL_SETTINGS.GlobalBeamsCache, globalDetails, selectedElement);
                }
            }
            else if (frameType == FrameType.Join)
            {
                // No main-layer check in this branch; the picked element is passed as the stud
                // whose join is edited.
                return PromptToChangeWallJoin(uiDoc.Document, wallAndFrame, selectedElement,
                    GLOBAL_SETTINGS.GlobalBeamsCache);
            }
        }
        catch (Exception e)
        {
            //IGNORE
        }

        return result;
    }

    /// <summary>
    /// Same flow as PromptToChangeFramingParameters(UIDocument): pick one frame by stud, cancel on
    /// a missing main layer, otherwise open the frame editor; Failed on exception.
    /// </summary>
    public static Result ModifyFrame(UIDocument uiDoc)
    {
        var result = Result.Succeeded;
        try
        {
            GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, true);
            var globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document);
            var wallAndFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out var selectedElement,
                checkMiddleFrame: true);
            SelectionUtils.ClearSelection(uiDoc);
            if (wallAndFrame?.Frames != null && wallAndFrame.Frames.Count > 0)
            {
                if (wallAndFrame.Frames[0].LayerInfo.MainLayer == null)
                {
                    FrameActionUtils.FrameHostStructureChanged(wallAndFrame.FrameHost);
                    return Result.Cancelled;
                }

                return PromptToChangeFramingParameters(wallAndFrame.FrameHost, wallAndFrame.Frames[0],
                    GLOBAL_SETTINGS.GlobalBeamsCache, globalDetails, selectedElement);
            }
        }
        catch (Exception e)
        {
            //Report failure to the caller
            result = Result.Failed;
        }

        return result;
    }


    /// <summary>
    /// Lets the user pick several framing members and edits all frames behind them in one window;
    /// result stays Cancelled when nothing usable is picked.
    /// </summary>
    public static Result ModifyMultipleFrames(UIDocument uiDoc)
    {
        var result = Result.Cancelled;
        GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, true);
        var globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document);
        FrameHostStudSelectionFilter frameHostStudFilter = new FrameHostStudSelectionFilter();
        FramedPartSelectionFilter filterBrowserItems = new FramedPartSelectionFilter();
        // Studs inside openings are excluded from both branches of the filter below through this
        // inverse filter.
        ISelectionFilter notStudInOpeningFilter = new InverseSelectionFilter(new StudInOpeningSelectionFilter());
        // The combined filter accepts an element when it is not a stud in an opening and is either
        // a frame host stud or a framed part: an OR of two ANDs.
        var logicalAndFilter = new LogicalOrSelectionFilter(new[]
            {
                new LogicalAndSelectionFilter(new[]
                {
                    notStudInOpeningFilter,
                    frameHostStudFilter
                }),
                new LogicalAndSelectionFilter(new[]
                {
                    notStudInOpeningFilter,
                    filterBrowserItems
                })
            }
        );
        // Picked elements that are not FamilyInstance are dropped here, so the count below counts
        // only family instances.
        var selectedElements = SelectionUtils
            .PromptUserToSelectInModelMultiEscape(uiDoc, ObjectType.Element,
                logicalAndFilter, Localization.GetString("selectElementsFromFramesMessage")).OfType<FamilyInstance>()
            .ToList();
        if (selectedElements.Count > 0)
        {
            // Each element is mapped to its wall and frames; null results and those whose first
            // frame has no CommonWallFrameInfo are dropped, and the frames of the rest are
            // flattened into one list without removing repeats, so two studs of one frame give two
            // entries.
            var wallAndFrameList = selectedElements.Select(ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud).Where(x =>
                    x?.Frames[0].CommonWallFrameInfo != null)
                .SelectMany(x => x.Frames).ToList();
            if (wallAndFrameList.Count > 0)
            {
                // The window is initialised from the first frame only; the full list is passed to
                // ModifyFrameApplyManager below.
                var frame = wallAndFrameList[0];
                var frameConfigurator = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Other);
                frameConfigurator.Init(frame, uiDoc.Document,
                    FramingMode.Modify, GLOBAL_SETTINGS.GlobalBeamsCache,
                    globalDetails);
                frameConfigurator.SetTitle("", uiDoc.Document, frame);

                frameConfigurator.Width = DefaultEditFramingConfigWindowWidth;
                frameConfigurator.Height = DefaultEditFramingConfigWindowHeight;

                frameConfigurator.BindWindowSettingsToFile(EditFramingConfigWindowSettingsFilename,
                    true, true);

                // The first picked element decides which framing element tab is activated.
                new ActivateSelectedFramingElementTabService(frameConfigurator, frame, selectedElements
                        .First())
                    .ActivateFramingElementTab();
                // Revit is made the owner window before Show is called on the apply manager.
                RevitOwnerWindowHandler.SetOwner(frameConfigurator);
                new ModifyFrameApplyManager(frameConfigurator,
                        new UIApplication(uiDoc.Document.Application), wallAndFrameList)
                    .Show();
                result = Result.Succeeded;
            }
        }

        return result;
    }

    /// <summary>
    /// Collects stud picks one at a time until the user picks nothing, groups the resolved end
    /// segments and T joins by frame, and opens one connection window initialised with one
    /// representative segment per join type. Apply runs ModifyConnections over every collected
    /// frame. Returns Failed when no segment was collected.
    /// </summary>
    public static Result ModifyMultipleConnections(UIDocument uiDoc)
    {
        var result = Result.Failed;
        GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, true);
        // Keys are compared with TotalFrameEqualityComparer, not by reference, so picks resolving
        // to frames that comparer treats as equal share one list.
        Dictionary<TotalFrame, List<EndOrTSegment>> frameToSegmentsMapping =
            new Dictionary<TotalFrame, List<EndOrTSegment>>(TotalFrameEqualityComparer.Get());
        // Keeps the first segment picked for each join type; the window is initialised with these,
        // and ModifyConnections later copies their configs to every selected segment of the same
        // type.
        Dictionary<WallJoinType, EndOrTSegment> joinTypeToSegmentMapping =
            new Dictionary<WallJoinType, EndOrTSegment>();
        while (true)
        {
            var stud =
                StudSelectionManager.GetSingleStudInWallJoinAndFrame(uiDoc.Document, uiDoc,
                    out var wallAndFrame,
                    Localization.GetString("selectStudsInConnectionsMessage"));

            // A null stud ends the loop; this is how picking finishes.
            if (stud == null)
                break;
            var selectedFrame = wallAndFrame?.Frames.FirstOrDefault();
            if (selectedFrame?.CommonWallFrameInfo != null)
            {
                // Both lookups run; a stud matching neither a T join nor an end segment is skipped
                // and the loop asks for another pick.
                var tSegment = selectedFrame.FindTJoinByStud(stud.UniqueId);
                var endSegment = selectedFrame.FindEndSegmentByStud(stud.UniqueId, out var endSegmentIndex);
                if (tSegment == null && endSegment == null)
                    continue;
                // EndOrTSegment holds both lookup results; its JoinType decides which
                // representative it falls under.
                var segment = new EndOrTSegment(endSegment, tSegment);
                if (frameToSegmentsMapping.ContainsKey(selectedFrame))
                {
                    frameToSegmentsMapping[selectedFrame].Add(segment);
                }
                else
                {
                    frameToSegmentsMapping.Add(selectedFrame, new List<EndOrTSegment>() { segment });
                }

                // Example: end studs s1 and s2 of frame A with join type J and a T stud s3 of
                // frame B give A -> [s1, s2], B -> [s3], and representatives J -> s1, T -> s3.
                if (!joinTypeToSegmentMapping.ContainsKey(segment.JoinType))
                    joinTypeToSegmentMapping.Add(segment.JoinType, segment);
            }
        }

        if (frameToSegmentsMapping.Count > 0)
        {
            var firstFrame = frameToSegmentsMapping.First();
            var frame = firstFrame.Key;
            var frameConfigurator =
                new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Other);
            frameConfigurator.Init(joinTypeToSegmentMapping.Values.ToList(), frame,
                uiDoc.Document,
                FramingMode.ModifyMultipleConnections);
            frameConfigurator.Width = DefaultEditFramingConnectionsWindowWidth;
            frameConfigurator.Height = DefaultEditFramingConnectionsWindowHeight;
            // Both the config grid and its border are set to Hidden in this window.
            frameConfigurator.configGrid.Visibility = frameConfigurator.configBorder.Visibility =
                Visibility.Hidden;
            // The title gets an empty caption and no document or frame.
            frameConfigurator.SetTitle("", null, null);
            // End offsets are recorded before the window can change them, keyed by end segment;
            // Distinct keeps ToDictionary from meeting the same segment twice, and a null
            // ConnectionConfig records 0. ModifyConnections compares these with the edited offsets
            // to choose a short or full update.
            var sideOffsetsBefore = frameToSegmentsMapping.Values.SelectMany(x => x).Select(x => x.EndSegment)
                .Where(x => x != null).Distinct()
                .ToDictionary(x => x, x => x.ConnectionConfig?.FrameHostEndOffset ?? 0);
            frameConfigurator.BindWindowSettingsToFile(ModifyMultipleConnectionsWindowSettingsFilename,
                true, true);
            // The callback captures both mappings and the recorded offsets, so each apply works
            // from the picks made above.
            var modifyFrameEndApplyManager = new ModifyFrameEndApplyManager(frameConfigurator,
                new UIApplication(uiDoc.Document.Application), () =>
                {
                    ModifyConnections(frameToSegmentsMapping, joinTypeToSegmentMapping, uiDoc.Document,
                        sideOffsetsBefore);
                });
            modifyFrameEndApplyManager.Show();
            result = Result.Succeeded;
        }

        return result;
    }

    /// <summary>
    /// Applies the representative configs to every collected frame: for each frame it persists the
    /// frame, copies configs onto matching side segments and T joins, and updates it fully or in
    /// the short way. A failure in one frame does not stop the others; only the first exception's
    /// message is shown, after the progress bar is hidden.
    /// </summary>
    private static void ModifyConnections(Dictionary<TotalFrame, List<EndOrTSegment>> frameToSegmentsMapping,
        Dictionary<WallJoinType, EndOrTSegment> joinTypeToSegmentMapping,
        Document doc,
        Dictionary<EndFrameSegment, double> sideOffsetsBefore)
    {
        int iProgress = 1;
        int progressCount = frameToSegmentsMapping.Count;
        Exception firstError = null;
        // Progress is started once for the whole batch and hidden after the loop, not per frame.
        FramingUpdater.StartProgress(true);
        foreach (KeyValuePair<TotalFrame, List<EndOrTSegment>> pair in frameToSegmentsMapping)
        {
            try
            {
                // For three frames the status reads 1/3, 2/3, 3/3; the counter advances before any
                // work, so a frame that throws still uses its number.
                Progress.SetStatus($"{iProgress++}/{progressCount}");
                var frame = pair.Key;
                var updater = FramingUpdater.GetUpdaterForFrame(frame.FramingHost, frame);
                // The frame is persisted with the updater's main layer before any config is
                // reassigned below.
                frame.PersistOn(frame.FramingHost, updater.MainLayer);
                var frameSegments = pair.Value;
                var selectedEndSegments =
                    frameSegments.Where(x =>
                            x.EndSegment != null)
                        .Select(x => x.EndSegment).ToList();
                var selectedTSegments =
                    frameSegments.Where(x =>
                            x.TJoinInfo != null)
                        .Select(x => x.TJoinInfo).ToList();
                bool updateEndSegments = false;
                bool updateTSegments = false;
                // Side segments are matched to the picked ones by UID ignoring case and given the
                // ConnectionConfig of their join type's representative; a join type with no
                // representative leaves the segment as it is.
                frame.SideSegments?.ForEach(x =>
                {
                    if (selectedEndSegments.Any(y => string.Equals(x.UID, y.UID, StringComparison.OrdinalIgnoreCase)))
                    {
                        var joinType = x.JoinType;
                        if (joinTypeToSegmentMapping.TryGetValue(joinType, out var editedEl))
                        {
                            x.ConnectionConfig = editedEl.EndSegment.ConnectionConfig;
                            updateEndSegments = true;
                        }
                    }
                });
                // T joins match on the UID of their center segment and all take the config of the
                // representative stored under WallJoinType.T.
                frame.TJoinsManger?.TJoins?.ForEach(x =>
                {
                    if (selectedTSegments.Select(y => y.CenterSegment).Any(y =>
                            string.Equals(x.CenterSegment.UID, y.UID, StringComparison.OrdinalIgnoreCase)) &&
                        joinTypeToSegmentMapping.TryGetValue(WallJoinType.T, out var editedEl))
                    {
                        x.ConnectionConfig = editedEl.TJoinInfo.ConnectionConfig;
                        updateTSegments = true;
                    }
                });
                if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                {
                    bool wasShortDone = false;
                    if (updateEndSegments)
                    {
                        // The short side-segment update is taken only when every selected end
                        // segment has zero plate lengthening and an unchanged end offset. Example:
                        // an offset recorded as 0 and edited to 0.1 fails the equality check, so
                        // the whole frame is updated instead.
                        if (selectedEndSegments.All(x => x.ConnectionConfig.PlatesSplitInfo.LengthenIsZero()) &&
                            selectedEndSegments.All(x =>
                                DoubleUtilities.IsDoublesEqual(sideOffsetsBefore[x],
                                    joinTypeToSegmentMapping[x.JoinType].EndSegment.ConnectionConfig.FrameHostEndOffset)))
                        {
                            updater.UpdateSideSegments(updater._frame, true,
                                GLOBAL_SETTINGS.UseShortUpdateWerePossible);
                            updater.GetFrameMarker().SetFrameSideSegmentsMarks(updater._frame);
                        }
                        else
                        {
                            // wasShortDone is set after this full UpdateFrame, which keeps
                            // ShortUpdate below from running for this frame.
                            updater.UpdateFrame(updater._frame, true, null);
                            wasShortDone = true;
                        }
                    }

                    if (updateTSegments)
                    {
                        // Split info is prepared first, then T joins are updated with opening
                        // boxes derived from the real openings, and their marks are set again.
                        updater.PrepareSplitInfo();
                        updater.UpdateT(FrameBoxes.GetOpeningBoxes(updater._frameManager,
                            FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds(updater._frameManager)));
                        updater.GetFrameMarker().SetTJoinsMarks(updater._frame);
                    }

                    // ShortUpdate follows every partial update, and also runs when neither flag
                    // was set.
                    if (!wasShortDone)
                        ShortUpdate(doc, updater);
                }
                else
                {
                    // With short updates off, every collected frame gets a full update whether or
                    // not any config was copied onto it.
                    updater.UpdateFrame(frame, true, null);
                }
            }
            catch (Exception e)
            {
                // Only the first exception is kept; later ones are dropped and the loop goes on.
                firstError ??= e;
            }
        }

        if (GarveDex.ProgressBar.Progress.IsShown)
            GarveDex.ProgressBar.Progress.Hide(forceHide: true);
        if (firstError != null)
            MessageBoxUtilities.ShowMessage1(firstError.Message, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Opens the frame editor for frame and shows it through ModifyFrameApplyManager with frames,
    /// or with frame alone when frames is null. Nothing opens when the host has no DirectFrameHost
    /// or the frame lacks CommonWallFrameInfo; Succeeded is returned in every case.
    /// </summary>
    private static Result PromptToChangeFramingParameters(FramingHost frameHost,
        TotalFrame frame, BeamTypesCahce beamCache, BeamTypesCahce globalDetails,
        Element selectedElement, List<TotalFrame> frames = null)
    {
        if (frameHost?.DirectFrameHost != null && frame != null && frame.CommonWallFrameInfo != null)
        {
            var frameConfigurator = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Other);
            frameConfigurator.Init(frame, frameHost.Document,
                FramingMode.Modify, beamCache,
                globalDetails);
            frameConfigurator.SetTitle("", frameHost.Document, frame);
            frameConfigurator.Width = DefaultEditFramingConfigWindowWidth;
            frameConfigurator.Height = DefaultEditFramingConfigWindowHeight;
            frameConfigurator.BindWindowSettingsToFile(EditFramingConfigWindowSettingsFilename,
                true, true);
            new ActivateSelectedFramingElementTabService(frameConfigurator, frame, selectedElement)
                .ActivateFramingElementTab();
            RevitOwnerWindowHandler.SetOwner(frameConfigurator);
            // GA4 tracking is attached to the window before the apply manager shows it.
            Ga4TrackerHelper.AttachGATrakcingToWindow(frameConfigurator);
            var modifyFrameApplyManager = new ModifyFrameApplyManager(frameConfigurator,
                new UIApplication(frameHost.Document.Application),
                frames ?? new List<TotalFrame>() { frame });
            modifyFrameApplyManager.Show();
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// Picks a stud in a wall join and opens the join editor for the first frame. result starts as
    /// Succeeded, and an exception falls through to that same return.
    /// </summary>
    public static Result PromptToChangeWallJoin(UIDocument uiDoc)
    {
        var result = Result.Succeeded;
        try
        {
            GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, true);
            var selectedStud =
                StudSelectionManager.GetSingleStudInWallJoinAndFrame(uiDoc.Document, uiDoc,
                    out var wallAndFrame, FramingLocalizationUtils.GetString("messageSelectStudInJoin"));
            SelectionUtils.ClearSelection(uiDoc);
            if (selectedStud != null && wallAndFrame != null && wallAndFrame.FrameHost != null &&
                wallAndFrame.Frames != null && wallAndFrame.Frames.Count > 0)
            {
                if (wallAndFrame.Frames[0].LayerInfo.MainLayer == null)
                {
                    FrameActionUtils.FrameHostStructureChanged(wallAndFrame.FrameHost);
                    return Result.Cancelled;
                }

                return PromptToChangeWallJoin(uiDoc.Document, wallAndFrame, selectedStud,
                    GLOBAL_SETTINGS.GlobalBeamsCache);
            }
        }
        catch (Exception e)
        {
            //Ignore
        }

        return result;
    }

    /// <summary>
    /// Edits the join of selectedStud in the first frame: a T join is looked up first, then an end
    /// segment; the first match opens its window and returns Succeeded, and no match returns
    /// Succeeded with nothing shown. Failed comes only from an exception while the window is set
    /// up.
    /// </summary>
    public static Result PromptToChangeWallJoin(Document doc, WallAndFrames selectedFrame, Element selectedStud,
        BeamTypesCahce beamCache)
    {
        try
        {
            if (selectedFrame != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0 &&
                selectedFrame.Frames[0].CommonWallFrameInfo != null)
            {
                // The stud's UniqueId is the key both lookups use.
                var studUniqueId = selectedStud.UniqueId;
                var tJoin = selectedFrame.Frames[0].FindTJoinByStud(studUniqueId);
                if (tJoin != null)
                {
                    //EditWindow
                    var frameConfigurator = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Other);
                    // Init receives the T join with the frame, in ModifyTJoin mode.
                    frameConfigurator.Init(tJoin, selectedFrame.Frames[0], doc, FramingMode.ModifyTJoin, beamCache);
                    frameConfigurator.SetTitle(FramingLocalizationUtils.GetString("cChageWallJoinTParametersDEBUG"), doc,
                        selectedFrame.Frames[0]);
                    // Grid and border are collapsed, so in WPF they take no layout space in the
                    // join window.
                    frameConfigurator.configGrid.Visibility = frameConfigurator.configBorder.Visibility =
                        Visibility.Collapsed;
                    frameConfigurator.Width = DefaultEditFramingConnectionsWindowWidth;
                    frameConfigurator.Height = DefaultEditFramingConnectionsWindowHeight;
                    frameConfigurator.BindWindowSettingsToFile("ModifyTJoinWindowSettings.xml",
                        true, true);
                    Ga4TrackerHelper.AttachGATrakcingToWindow(frameConfigurator);

                    // The callback runs at apply time: it fetches an updater, persists the frame,
                    // then runs the T-join update and ShortUpdate, or a full update when short
                    // updates are off. Its own finally hides the progress bar even when the update
                    // throws.
                    new ModifyFrameEndApplyManager(frameConfigurator, new UIApplication(doc.Application), () =>
                    {
                        try
                        {
                            var frameUpdater =
                                FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost,
                                    selectedFrame.Frames[0]);
                            selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost, frameUpdater.MainLayer);
                            if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                            {
                                FramingUpdater.StartProgress(true);
                                frameUpdater.PrepareSplitInfo();
                                frameUpdater.UpdateT(
                                    FrameBoxes.GetOpeningBoxes(frameUpdater._frameManager,
                                        FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds(
                                            frameUpdater._frameManager)));
                                frameUpdater.GetFrameMarker().SetTJoinsMarks(frameUpdater._frame);
                                ShortUpdate(doc, frameUpdater);
                            }
                            else
                            {
                                frameUpdater.UpdateFrame(selectedFrame.Frames[0], true, null);
                            }
                        }
                        finally
                        {
                            if (GarveDex.ProgressBar.Progress.IsShown)
                                GarveDex.ProgressBar.Progress.Hide(forceHide: true);
                        }
                    }).Show();
                    return Result.Succeeded;
                }

                int endSegmentIndex;
                // Reached only when the stud belongs to no T join.
                var endSegment = selectedFrame.Frames[0].FindEndSegmentByStud(studUniqueId, out endSegmentIndex);
                if (endSegment != null)
                {
                    //EditWindow
                    var frameUpdater =
                        FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, selectedFrame.Frames[0]);
                    var frameConfigurator = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Other);
                    frameConfigurator.Init(endSegment, selectedFrame.Frames[0], doc,
                        FramingMode.ModifyNonTJoin, beamCache);
                    frameConfigurator.Width = DefaultEditFramingConnectionsWindowWidth;
                    frameConfigurator.Height = DefaultEditFramingConnectionsWindowHeight;
                    frameConfigurator.configGrid.Visibility = frameConfigurator.configBorder.Visibility =
                        Visibility.Collapsed;
                    frameConfigurator.SetTitle(FramingLocalizationUtils.GetString("cChageWallJoinTParametersDEBUG"),
                        doc,
                        selectedFrame.Frames[0]);
                    frameConfigurator.BindWindowSettingsToFile("ModifyJoinWindowSettings.xml",
                        true, true);
                    Ga4TrackerHelper.AttachGATrakcingToWindow(frameConfigurator);
                    // Offset captured before editing and compared at apply time with the config's
                    // offset. Example: 0.2 before and 0.2 after, with zero lengthening, takes the
                    // short path; 0.2 changed to 0.3 updates the whole frame.
                    double sideOffsetBefore = endSegment.ConnectionConfig.FrameHostEndOffset;
                    new ModifyFrameEndApplyManager(frameConfigurator, new UIApplication(doc.Application),
                        () =>
                        {
                            try
                            {
                                selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost,
                                    frameUpdater.MainLayer);
                                // The short path needs all three together: the global short-update
                                // setting, zero plate lengthening and an unchanged end offset.
                                if (GLOBAL_SETTINGS.UseShortUpdateWerePossible &&
                                    endSegment.ConnectionConfig.PlatesSplitInfo.LengthenIsZero() &&
                                    DoubleUtilities.IsDoublesEqual(sideOffsetBefore,
                                        endSegment.ConnectionConfig.FrameHostEndOffset))
                                {
                                    FramingUpdater.StartProgress(true);
                                    var opnings =
                                        FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds(frameUpdater
                                            ._frameManager);
                                    frameUpdater.UpdateSideSegments(frameUpdater._frame, true,
                                        GLOBAL_SETTINGS.UseShortUpdateWerePossible);
                                    frameUpdater.GetFrameMarker().SetFrameSideSegmentsMarks(frameUpdater._frame);
                                    ShortUpdate(doc, frameUpdater);
                                }
                                else
                                {
                                    frameUpdater.UpdateFrame(selectedFrame.Frames[0], true, null);
                                }
                            }
                            finally
                            {
                                if (GarveDex.ProgressBar.Progress.IsShown)
                                    GarveDex.ProgressBar.Progress.Hide(forceHide: true);
                            }
                        }).Show();
                    return Result.Succeeded;
                }
            }
        }
        catch (Exception e)
        {
            //Report failure to the caller
            return Result.Failed;
        }
        finally
        {
            // Hides the progress bar on every exit from the method, including the Failed return;
            // the callbacks above hide it separately when they run.
            if (GarveDex.ProgressBar.Progress.IsShown)
                GarveDex.ProgressBar.Progress.Hide(forceHide: true);
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// Finishes a partial update: redoes horizontal noggings against the frame's openings, copes
    /// beams between top and bottom when the tools settings ask for coping or cutting, and then
    /// calls PersistChanges after both steps.
    /// </summary>
    private static void ShortUpdate(Document doc, FramingUpdater frameUpdater)
    {
        var horizontalElementNoggingDataList = new List<OrientedBoundingBoxFromElements>();
        // Two opening box sets go in, boxes at real height and the real opening boxes; the extra
        // element list is empty and the predicate returns true for every item.
        var openingBoxes =
            FrameBoxes.GetOpeningBoxesRealHeight(frameUpdater._frameManager, out bool hasCopiedBox);
        new UpdateNoggingsProcessManager(frameUpdater).UpdateHorizontalNoggings(
            FrameBoxes.GetRealOpeningBoxes(frameUpdater._frameManager), openingBoxes,
            horizontalElementNoggingDataList, nm => true);

        if (frameUpdater._frameManager.Frame.CommonWallFrameInfo.ToolsSettings
            .UseCopingOrCutting)
        {
            frameUpdater._frameManager.Frame.CopeBeamsBetweenTopAndBottom(doc);
        }

        frameUpdater.PersistChanges();
    }

    /// <summary>
    /// Picks a stud of an additional element with its frame, cancels on a missing main layer, and
    /// otherwise passes frame, stud, captions and shared caches to
    /// AdditionalHorizontalElementModify. No stud, no frame or an exception all return Succeeded.
    /// </summary>
    public static Result PromptToAdditionalElement(UIDocument uiDoc, ModifyAdditionalCaptions captions)
    {
        var result = Result.Succeeded;
        try
        {
            GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, true);
            var selectedStud =
                StudSelectionManager.GetSingleStudInAdditionalAndFrame(uiDoc, out var wallAndFrame);
            SelectionUtils.ClearSelection(uiDoc);
            if (selectedStud != null)
            {
                if (wallAndFrame?.FrameHost != null && wallAndFrame.Frames != null && wallAndFrame.Frames.Count > 0)
                {
                    if (wallAndFrame.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(wallAndFrame.FrameHost);
                        return Result.Cancelled;
                    }

                    return AdditionalHorizontalElementModify.PromptToAdditionalElement(wallAndFrame,
                        selectedStud,
                        captions, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_STATE.FRAME_HOST_TYPE);
                }
            }
        }
        catch (Exception e)
        {
        }

        return result;
    }

    /// <summary>
    /// Shows the shop drawings form through MainWindow, passing showSTagsWindow to it, and returns
    /// Succeeded.
    /// </summary>
    public static Result ShowWorkshopDrawingConfig(Document doc, string windowTitle, Action showSTagsWindow)
    {
        MainWindow.ShowShopDrawingsForm(doc, showSTagsWindow);
        return Result.Succeeded;
    }

    /// <summary>
    /// Reads hosts and frames from the picked stud or host and writes them out as XML; any
    /// exception gives Failed.
    /// </summary>
    public static Result SaveConfigFromFrame(UIDocument uiDoc)
    {
        try
        {
            var wallAndFrames =
                FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document,
                    uiDoc);
            SelectionUtils.ClearSelection(uiDoc);
            TotalWallFrameToDefaultFrameInfoUtils.SaveAsXml(wallAndFrames);
        }
        catch (Exception e)
        {
            //Report failure to the caller
            return Result.Failed;
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// Turns Cancelled into Succeeded when FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation
    /// is true; any other result, or an exception while reading the flag, returns result unchanged.
    /// </summary>
    public static Result CheckIfResultCanceled(Result result)
    {
        try
        {
            if (result == Result.Cancelled && FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation)
                return Result.Succeeded;
        }
        catch (Exception e)
        {
        }

        return result;
    }

    /// <summary>
    /// Same save as the UIDocument overload, for a frame and opening already at hand; the Result is
    /// discarded.
    /// </summary>
    public static void SaveOpeningConfigFromFrame(TotalFrame frame, FrameOpening frameOpening)
    {
        SaveOpeningConfig(frame, frameOpening);
    }

    /// <summary>
    /// Needs exactly one frame; no pick or several frames return Cancelled. If FindOpening yields
    /// null, SaveOpeningConfig cancels as well.
    /// </summary>
    public static Result SaveOpeningConfigFromFrame(UIDocument uiDoc)
    {
        FramedHostObjectSelectionManager.GetSingleOpeningAndFrame(uiDoc, out string openingUid,
            out var wallAndFrames,
            checkMiddleFrame: false, checkForOpeningOnly: true, checkForFrame: true);
        SelectionUtils.ClearSelection(uiDoc);
        if (wallAndFrames == null)
            return Result.Cancelled;
        if (wallAndFrames.Frames.Count != 1)
            return Result.Cancelled;
        var frame = wallAndFrames.Frames[0];
        var frameOpening = FrameOpeningUtils.FindOpening(frame, openingUid);
        return SaveOpeningConfig(frame, frameOpening);
    }

    /// <summary>
    /// Requires the frame's default info to be a FrameConfigurationInfo whose XML file exists in
    /// the configurations repository, then asks for a name and saves. Example: ConfigurationName
    /// Std looks for Std.xml in that folder; if that file does not exist a warning is shown and
    /// Cancelled returned.
    /// </summary>
    private static Result SaveOpeningConfig(TotalFrame frame, FrameOpening frameOpening)
    {
        var frameInfo = frame?.DefaultFrameInfo as FrameConfigurationInfo;
        if (frameInfo == null || frameOpening == null)
            return Result.Cancelled;
        var path = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
        if (!File.Exists(Path.Combine(path, $"{frameInfo.ConfigurationName}.xml")))
        {
            MessageBoxUtilities.ShowMessage1(Localization.GetString("messageFailToSaveOpeningConfig"),
                MessageBoxIcon.Warning);
            return Result.Cancelled;
        }

        var otherName = AskConfigurationName(frameOpening.InitialConfigurationName);
        // A dismissed name dialog returns Succeeded without saving.
        return otherName == null ? Result.Succeeded : SaveOpeningConfig(frameInfo, frameOpening, otherName);
    }

    // the name box (WPF) in a method of its own: the save below runs without loading it
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string AskConfigurationName(string initialName)
    {
        var getConfigName = new GetValue(showViewElementChecker: false)
        {
            Title = Localization.GetString("globalCaptionSave")
        };
        getConfigName.labelValue.Content =
            Localization.GetString("messageEnterConfigurationName");
        getConfigName.tbValue.Text = initialName;
        // ShowDialog gives a nullable bool; null or false yields null, true yields the typed text
        // as entered.
        return getConfigName.ShowDialog().GetValueOrDefault() ? getConfigName.tbValue.Text : null;
    }

    /// <summary>
    /// The opening's settings saved under the name among the opening configurations of the framing configuration
    /// <paramref name="frameInfo"/> (an existing one of that name overwritten where the user agrees).
    /// </summary>
    public static Result SaveOpeningConfig(FrameConfigurationInfo frameInfo, FrameOpening frameOpening, string otherName)
    {
        string frameConfigName = frameInfo.ConfigurationName;
        string frameConfigGUID = frameInfo.GUID;
        // An invalid file name skips the save and still returns Succeeded, as does an opening
        // without settings.
        if (FileNameUtils.IsFileNameValid(otherName, true))
        {
            var openingInfo = frameOpening.OpeningSettings;
            if (openingInfo != null)
            {
                // The opening's type data from its settings locate its entry under the frame
                // configuration; the join type is always Invalid here.
                var frameConfigurationData = new FrameConfigurationData(frameConfigGUID, frameConfigName,
                    openingInfo.CT, openingInfo.FrameHostBearingType, openingInfo.OpeningType,
                    OpeningOpeningJoinType.Invalid);
                // MapToConfig builds the config under the new name; whether its full path exists
                // decides between overwrite and new.
                var thisOpeningFramingData = frameOpening.MapToConfig(otherName);
                if (File.Exists(thisOpeningFramingData.GetFullPath(frameConfigurationData)))
                {
                    if (MessageBoxUtilities.ShowMessageYesNo(
                            Localization.GetString("messageOverwriteExistingConfig")) != DialogResult.Yes)
                    {
                        return Result.Cancelled;
                    }

                    // On overwrite the existing item's GUID is copied over, so the entry under
                    // that name keeps its identity; it is read with ignoreBackup false.
                    var existingItem =
                        FrameInfoOpeningConfig.Get(frameConfigurationData, otherName, ignoreBackup: false);
                    thisOpeningFramingData.GUID = existingItem.GUID;
                }
                else
                {
                    // A new entry gets a fresh GUID.
                    thisOpeningFramingData.GUID = Guid.NewGuid().ToString();
                    thisOpeningFramingData.IsPedefinedConfig = false; //user is creating it
                }

                // Persist writes under otherName in both the overwrite and the new case.
                thisOpeningFramingData.Persist(frameConfigurationData, otherName);
            }
        }

        return Result.Succeeded;
    }

    /// <summary>
    /// Caption strings handed to AdditionalHorizontalElementModify; the class only carries them and
    /// sets no defaults.
    /// </summary>
    public class ModifyAdditionalCaptions
    {
        public string ModifyAdditionalStud;
        public string ModifyAdditionalSupportStud;
        public string ModifyAdditionalHorizontal;
    }

    /// <summary>
    /// The frames of the framed ceilings selected (else picked), the main frame of each, are changed together in the
    /// frame window, which shows the first, as <see cref="ModifyFrame(UIDocument)"/> does for a frame element's frame.
    /// </summary>
    public static Result ModifyCeilings(UIDocument uiDoc)
    {
        // Accepts ceiling-category elements that are HostObjects with at least one framed layer in
        // their frames map.
        var filter = new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_Ceilings }, false,
            e => e is HostObject && TotalFrameUtils.GetLayerFramesInfo(TotalFrameUtils.GetFramesMap(e)).Layers.Any());
        var ceilings = FramedHostObjectSelectionManager.GetHostObjectsFromSelection(uiDoc, filter);
        // An empty preselection falls back to an interactive pick with the same filter.
        if (ceilings.Count == 0)
            ceilings = SelectionUtils.PromptUserToSelectInModelMultiEscape(uiDoc, ObjectType.Element, filter, string.Empty).OfType<HostObject>().ToList();
        SelectionUtils.ClearSelection(uiDoc);
        var hosts = ceilings.Select(x => new FramingHost(x)).ToList();
        var frames = hosts.Select(TotalFrameUtils.GetMainFrame).ToList();
        // FindIndex finds the first host whose main frame, layer info or main layer is null; that
        // host alone is reported as changed, and the command cancels.
        var changed = frames.FindIndex(x => x?.LayerInfo?.MainLayer == null);
        if (changed >= 0)
            FrameActionUtils.FrameHostStructureChanged(hosts[changed]);
        // An empty pick also cancels, before any cache is built.
        if (hosts.Count == 0 || changed >= 0)
            return Result.Cancelled;

        // The cache is refreshed only once all hosts pass; frames[0] and ceilings[0] set what the
        // window shows, while the full frames list goes to the apply manager.
        GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, true);
        return PromptToChangeFramingParameters(hosts[0], frames[0], GLOBAL_SETTINGS.GlobalBeamsCache,
            DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document), ceilings[0], frames);
    }
}
