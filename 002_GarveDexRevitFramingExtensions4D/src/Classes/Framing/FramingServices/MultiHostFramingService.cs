/*
 * Creates frames on the layers of selected hosts and also deletes frames and opens the framing
 * configuration window. FrameHostObjects loads the beam type caches into GLOBAL_SETTINGS, sorts
 * the hosts and collects one FrameLayerData per layer to frame. That data is filtered by host
 * support, virtual layers, derived-class filters and an optional validation dialog. FrameLayers
 * then frames each remaining layer through FrameValidatedLayer. FrameValidatedLayer lets
 * FrameActionUtils choose between framing, clearing or deleting and reframing, or updating, and
 * wraps that work in a transaction group. The group is rolled back on error or cancel and merged
 * otherwise. FramingConfigurationsShower separately builds and shows the configuration window.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using Mui = Ac.Mui;

using GarveDex.GlobalConstants;
using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.Extensions;
using GarveDex.ElementUtils;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.CompoundStructureExtensions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Actions;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups.GroupUpdater;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using GarveDex.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{

    public class MultiHostFramingService
    {
        /// <summary>
        /// The fields are protected so derived services can use the same document.
        /// </summary>
        protected readonly UIDocument _uiDoc;
        protected readonly Document _doc;

        public MultiHostFramingService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
        }

        /// <summary>
        ///     This methdo is called from user and needs to be as fast as possible, since it will do all the neccessary work and evaluations.
        /// After that it will call other specialised methods that will do the framing, clear framings...
        /// <para/>
        /// Good forms flows and tests are done from this place.
        /// </summary>
        /// <param name="frameLayerTypes"></param>
        /// <returns></returns>
        public Result FrameLayers(params FrameLayerType[] frameLayerTypes)
        {
            // Hosts come from the selection or from a prompt; the selection is cleared before
            // framing starts.
            var hosts = FramedHostObjectSelectionManager.GetSelectedFrameHostToFrameOrPrompt(_uiDoc);

            _uiDoc.ClearSelection();
            return FrameHostObjects(hosts, frameLayerTypes);
        }

        public Result FrameHostObjectsTwoLayers(System.Collections.Generic.List<FramingHost> selectedWalls, FrameLayerType first, FrameLayerType second)
        {
            return FrameHostObjects(selectedWalls, first, second);
        }

        public Result FrameHostObjects(System.Collections.Generic.List<FramingHost> selectedWalls, params FrameLayerType[] frameLayerTypes)
        {
            var result = Result.Succeeded;
            try
            {
                // An empty list frames nothing and still reaches the form refresh with Succeeded.
                if (selectedWalls.Count > 0)
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true);
                        // Returning here, or returning Cancelled below, leaves the try before the
                        // finally block runs, so the form refresh after the finally block is
                        // skipped on those paths.
                        if (!GLOBAL_SETTINGS.IsAnyBeamPresentIfNoPromptToLoad(_doc)) return Result.Failed;

                    // A second cache, built without the flag, is stored as GlobalDetailsStatic and
                    // handed to the layer provider.
                    BeamTypesCahce globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(_doc);
                    GLOBAL_SETTINGS.GlobalDetailsStatic = globalDetails;

                    selectedWalls = SortUtilities.SortByLevelAndId(selectedWalls);

                    Progress.Show(FramingLocalizationUtils.GetString("messageCreatingFrame"), true, false);
                    Progress.ShowCancelButton();

                    var preValidatioInandData = GetValidatedLayersToFrame(selectedWalls, frameLayerTypes, globalDetails);
                    // The list overload returns only Succeeded or Cancelled, so any other outcome
                    // ends as Succeeded here.
                    if (FrameLayers(preValidatioInandData, FrameAction.PromtToSelectAction) == Result.Cancelled)
                        return Result.Cancelled;
                }
            }
            catch { result = Result.Failed; }
            finally
            {
                if (Progress.IsShown) Progress.Hide();
            }
            // This runs on the normal path and after a caught failure.
            RefreshCheckFreamingsForm(_doc);
            return result;
        }

        /// <summary>
        /// Builds the final list of layers to frame: per-host collection, the validation tally,
        /// filters, then the dialog, and only valid entries are returned.
        /// </summary>
        private List<FrameLayerData> GetValidatedLayersToFrame(System.Collections.Generic.List<FramingHost> selectedWalls, FrameLayerType[] frameLayerTypes, BeamTypesCahce globalDetails)
        {
            var layersToFrame = new List<FrameLayerData>();

            var configurationsRepository = WallPlusConfigRepository.GetConfigurationsRepository();
            ValidationSummaryInfo validationSummary = new ValidationSummaryInfo();

            LayersToFrameProvider layerProvider = new LayersToFrameProvider(_doc, configurationsRepository, globalDetails);
            foreach (var host in selectedWalls)
            {
                // Hosts rejected here may already have shown a message or the roof dialog, and
                // they are not counted in the summary.
                if (CanProcessHost(host))
                {
                    Progress.SetStatus(FramingLocalizationUtils.GetString("messageCollectingData"));
                    //This is the main function
                    var toFrame = layerProvider.GetLayersToFrame(host, frameLayerTypes);

                    layersToFrame.AddRange(toFrame);

                    // A host counts as OK only when every one of its layers is valid. For example,
                    // two layers with one invalid count as one warning.
                    validationSummary.TotalCount++;
                    if (toFrame.Any() //if no di layers , when validation layres hosts returns result NotFramedHost, because layer have no configuration
                        && toFrame.All(x => x.ValidationResult == PreFrameValidationError.Valid))
                        validationSummary.OkCount++;
                    else validationSummary.WarningCount++;
                }
            }

            // Virtual layers are removed before the derived filters and the validation, so those
            // never see them.
            FilterOutVirtualLayers(layersToFrame);

            // BEGIN - Additional filers (in derived classes)
            layersToFrame = ApplyAdditionalFilters(layersToFrame, configurationsRepository);
            // END - Additional filers (in derived classes)

            if (layersToFrame.Any(x => x.ValidationResult != PreFrameValidationError.Valid)
                && new PreFrameValidation(layerProvider).Validate(ref layersToFrame, validationSummary, frameLayerTypes) == Result.Cancelled)
            {
                // clear filter, by returning empty list to frame
                layersToFrame.Clear();
            }

            // Entries the dialog left invalid are dropped here, so only valid layers are framed.
            layersToFrame.RemoveAll(x => x.ValidationResult != PreFrameValidationError.Valid);
            return layersToFrame;
        }

        /// <summary>
        /// Derived class for this service , that frames pockets , should filter pocket layers only! And handle logic for step1 of pocket framing!
        /// Base class should should return layers to frame without pockets.
        /// </summary>
        /// <param name="layersToFrame"></param>
        /// <param name="configurationsRepository"></param>
        /// <returns></returns>
        protected virtual List<FrameLayerData> ApplyAdditionalFilters(List<FrameLayerData> layersToFrame, WallPlusConfigRepository configurationsRepository)
        {
            //By base default
            return layersToFrame;
        }

        /// <summary>
        /// The loop runs backwards so RemoveAt does not shift entries not yet visited. The continue
        /// stops the second check from testing the entry that moved into index i. An exception on
        /// one entry leaves that entry in the list.
        /// </summary>
        protected static void FilterOutVirtualLayers(List<FrameLayerData> layersToFrame)
        {
            for (int i = layersToFrame.Count - 1; i >= 0; i--)
            {
                try
                {
                    if (layersToFrame[i].Layer?.IsAdditionalExternalVirtualLayer() == true
                        && !HostObjectProfileUtilities.IsAdditionalVirtualExternalLayerNeeded(layersToFrame[i].FrameHost.ParentHost.GetHostObjectType()))
                    {
                        layersToFrame.RemoveAt(i);
                        continue;
                    }

                    if (layersToFrame[i].Layer?.IsAdditionalInternalVirtualLayer() == true
                        && !HostObjectProfileUtilities.IsAdditionalVirtualInternalLayerNeeded(layersToFrame[i].FrameHost.ParentHost.GetHostObjectType()))
                    {
                        layersToFrame.RemoveAt(i);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Floor checks apply only in floor mode and roof checks only in roof mode. An unsupported
        /// roof is rejected even after a split, so it is not framed in this run.
        /// </summary>
        protected bool CanProcessHost(FramingHost host)
        {
            if (GLOBAL_STATE.IsFloor() && IsFloorUnSuportedByThisTool(host.ParentHost, true))
            {
                MessageBoxUtilities.ShowMessage1(string.Format(FramingLocalizationUtils.GetString("messageFloorIsUnSupported"), ElementInfoUtils.GetFamilyAndTypeName(host.ParentHost, false), host.ParentHost.Id.IntOrLong()), System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

            if (GLOBAL_STATE.IsRoof() && IsRoofUnSuportedByThisTool(host.ParentHost))
            {
                SplitRoofToPanelsBeforeFraming(host.ParentHost);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The progress bar is hidden for the dialogs. The roof is split only when both the choice
        /// dialog and the confirmation return true. The bar is shown again either way.
        /// </summary>
        private void SplitRoofToPanelsBeforeFraming(HostObject host)
        {
            if (host == null) return;
            var parentWindowExtents = _uiDoc?.Application?.MainWindowExtents;
            var familyAndTypeName = ElementInfoUtils.GetFamilyAndTypeName(host, false);
            var Id = host.Id.IntOrLong();
            var dlsg = new ValidationActionSelectionDialog(new ValidationActionSelectionDialogVM()
            {
                DialogTitle = Mui.Localization.GetString("frameRoofLabel"),
                HeaderText = Mui.Localization.GetString("messageRoofIsUnSupported"),
                FirstColumnHeaderText = Mui.Localization.GetString("globalCaptionRoof"),
                SecondColumnHeaderText = Mui.Localization.GetString("globalCaptionId"),
                FirstColumnText = familyAndTypeName,
                SecondColumnText = Id.ToString(),
                SubHeaderText = Mui.Localization.GetString("howToProceedLabel"),
                ConfirmationText = Mui.Localization.GetString("splitRoofLabel"),
                ParentWindowRight = (parentWindowExtents?.Right),
                ParentWindowLeft = (parentWindowExtents?.Left),
                ParentWindowBottom = (parentWindowExtents?.Bottom),
                ParentWindowTop = (parentWindowExtents?.Top)
            });
            Progress.Hide();
            var splitRoofDesired = dlsg.ShowDialog();
            if (splitRoofDesired == true)
            {
                var confirmationDlg = new ValidationActionConfirmationDialog(new ValidationActionConfirmationDialogVM()
                {
                    DialogTitle = Mui.Localization.GetString("splitRoofCaption"),
                    Text = Mui.Localization.GetString("splitRoofConfirmationMessage"),
                    ParentWindowRight = (parentWindowExtents?.Right),
                    ParentWindowLeft = (parentWindowExtents?.Left),
                    ParentWindowBottom = (parentWindowExtents?.Bottom),
                    ParentWindowTop = (parentWindowExtents?.Top)
                });
                var splitRoofFunctionConfirmed = confirmationDlg.ShowDialog();
                if (splitRoofFunctionConfirmed == true)
                {
                    SplitExtentions.Utilities.RoofToPanelsSplit.Split(host);
                }
            }
            Progress.Show(false, false);
        }

        /// <summary>
        /// The conflict action is passed by reference, so a choice made for all conflicts on one
        /// layer carries over to the later layers.
        /// </summary>
        public Result FrameLayers(List<FrameLayerData> layersToFrame, FrameAction frameActionForAllConflicts = FrameAction.PromtToSelectAction)
        {
            var layerNumber = 0;
            // The continue flag is reset for each run so an earlier answer does not carry over.
            FramingSymbolUtils.ErrorMessageShownDisabledTypeCreationAndContinue = false;

            foreach (var input in layersToFrame)
            {
                Progress.SetStatus(string.Format(
                            FramingLocalizationUtils.GetString("messageCreatingMultipleFrames"), ++layerNumber, layersToFrame.Count,
                            input.FrameHost.DirectFrameHost.Id.IntOrLong(), input.FrameHost.DirectFrameHost.GetMark()));
                var frame = FrameValidatedLayer(input.FrameHost, input.Layer, input.LayerFramingConfig, ref frameActionForAllConflicts);
                input.Frame = frame;
                // The symbol cache is cleared after each layer.
                FramingSymbolUtils.ClearCache();

                // Cancel stops the loop with Cancelled and keeps layers already framed. After a
                // disabled-type-creation error, the loop continues only if the continue flag is
                // set. In that case the error flag is reset and the bar is restarted.
                if ((Progress.IsShown && Progress.WasTerminatedByUser) || FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation)
                {
                    if (FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation)
                    {
                        if (FramingSymbolUtils.ErrorMessageShownDisabledTypeCreationAndContinue)
                        {
                            FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = false;
                            if (Progress.IsShown) Progress.Hide(true);
                            Progress.Show(FramingLocalizationUtils.GetString("messageCreatingFrame"), true, false);
                            Progress.ShowCancelButton();
                        }
                        else return Result.Cancelled;
                    }
                    else return Result.Cancelled;
                }

                if (layersToFrame.Count > 1)
                {
                    _uiDoc.RefreshActiveView();
                }
            }

            return Result.Succeeded;
        }


        /// <summary>
        /// Derived MultiFrameHostPoketService should pass the action in params and the frames to clear for action (name to pass in action param)
        /// </summary>
        /// <param name="frameHost"></param>
        /// <param name="csl"></param>
        /// <param name="layerFramingConfig"></param>
        /// <param name="frameActionForAllConficts"></param>
        /// <returns></returns>
        private TotalFrame FrameValidatedLayer(FramingHost frameHost, CompoundStructureLayerInfo csl, FrameConfigurationInfo layerFramingConfig, ref FrameAction frameActionForAllConficts)
        {
            // The chosen action decides the branch below. walAndFrames holds the host's existing
            // frames, and the delete and update branches use only the first of them.
            var action = FrameActionUtils.PreProcessFrameHost(frameHost, csl, out var walAndFrames, ref frameActionForAllConficts);
            // Pending work is committed so the group starts with no transaction open; a failed
            // start is ignored.
            GlobalTransaction.CommitOnlyTransaction();
            TransactionGroup tr = new TransactionGroup(_doc);
            try
            {
                tr.Start(ConfigAppDomain.GetComponentDisplayName() + "Inner");
            }
            catch { }
            GlobalTransaction.CommitTransactionWallPlus();
            TotalFrame totalFrame = null;
            Exception frameError = null;
            try
            {
                // An action not handled here frames nothing, returns null and leaves the group to
                // be assimilated.
                switch (action)
                {
                    case FrameAction.Frame:
                        totalFrame = FrameFrameHost(frameHost, csl, layerFramingConfig);
                        break;
                    case FrameAction.ClearAndReFrame:
                        // ClearAndReFrame removes the frame data stored on the host, while
                        // DeleteAndReframe deletes the first existing frame from the host before
                        // framing anew.
                        TotalFrameUtils.DeleteEntity(frameHost);
                        totalFrame = FrameFrameHost(frameHost, csl, layerFramingConfig);
                        break;
                    case FrameAction.DeleteAndReframe:
                        walAndFrames.Frames[0].DeleteFrameFrom(walAndFrames.FrameHost);
                        totalFrame = FrameFrameHost(frameHost, csl, layerFramingConfig);
                        break;
                    case FrameAction.Update:
                        // The update reuses the existing frame's configuration type and its
                        // setting for framing by the current layer profile.
                        FramingUpdater updater = new FramingUpdater(_doc, frameHost, csl, walAndFrames.Frames[0].GetConfigurationType(),
                            walAndFrames.Frames[0].CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile, walAndFrames.Frames[0]);
                        updater.UpdateFrame(walAndFrames.Frames[0], true);
                        totalFrame = walAndFrames.Frames[0];
                        break;
                }
            }
            catch (Exception ex) { frameError = ex; totalFrame = null; }
            GlobalTransaction.CommitTransactionWallPlus();
            try
            {
                // Rollback discards this layer's work on error, on cancel or after a
                // disabled-type-creation error; otherwise its transactions merge into one undo
                // step.
                if (frameError != null || (Progress.IsShown && Progress.WasTerminatedByUser) || FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation) { tr.RollBack(); }
                else { tr.Assimilate(); }
            }
            catch { }
            // The message appears only after the group is closed.
            if (frameError != null) MessageBoxUtilities.ShowMessage1(frameError.Message, System.Windows.Forms.MessageBoxIcon.Error);
            return totalFrame;
        }


        /// <summary>
        /// separete framing service
        /// </summary>
        /// <param name="frameHost"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        private TotalFrame FrameFrameHost(FramingHost frameHost, CompoundStructureLayerInfo layer, DefaultFrameInfo framingConfiguration)
        {
            // Returns null for a null host, on cancel, when ValidateSingleSides fails, or when
            // BeforeFrame returns true; otherwise it returns the frame built by FrameWall.
            if (frameHost != null)
            {
                WallFramingManager wallFramingManager = new WallFramingManager(frameHost, layer, framingConfiguration);
                if (Progress.IsShown && Progress.WasTerminatedByUser) return null;
                if (wallFramingManager.FrameHostProfile.ValidateSingleSides())
                {

                    //Only for Frame Layer
                    if (ConfigurationTypeToFrameLayerTypeMapper.MapTo(framingConfiguration.DefaultCommonFramingSettings.ConfigType) == FrameLayerType.Frame)
                    {
                        // Openings are joined automatically only when the configuration maps to
                        // the Frame layer type.
                        JoinedOpeningManager.AutoJoinFrameHostOpenings(frameHost, _uiDoc);
                    }
                    
                    GroupFramer groupFramer = new GroupFramer(wallFramingManager, Mui.Localization.GetString("messageCreatingFrame"));
                    if (groupFramer.BeforeFrame())
                    {
                        return null;
                    }

                    wallFramingManager.FrameWall();

                    groupFramer.AfterFrame();

                    return wallFramingManager.Frame;
                }
            }

            return null;
        }

        /// <summary>
        /// Exceptions are swallowed so a failed refresh cannot change the result of the framing
        /// call.
        /// </summary>
        public static void RefreshCheckFreamingsForm(Document doc)
        {
            try
            {
                CheckWallFramingsForm.RefreshWallframingsForm(doc);
            }
            catch
            {                
            }
        }

        /// <summary>
        /// Returns true, meaning unsupported, for any host that is not a CeilingAndFloor, and false
        /// for a CeilingAndFloor that is not a Floor. A floor is unsupported when it has more than
        /// one top face. When bottom faces are allowed, it also needs more than one bottom face.
        /// For example, 2 top faces and 1 bottom face is supported when bottom faces are allowed.
        /// </summary>
        private bool IsFloorUnSuportedByThisTool(HostObject frameHost, bool allowSloped)
        {
            if (frameHost is CeilingAndFloor)
            {
                if (frameHost is Floor floor)
                {
                    var value = frameHost.GetTopOrBottomFaces(true).Size > 1;
                    if (value)
                    {
                        if (HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations)
                        {
                            value = frameHost.GetTopOrBottomFaces(false).Size > 1;
                        }
                    }
                    return value;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same face rule as floors, but anything that is not a roof counts as supported.
        /// </summary>
        private bool IsRoofUnSuportedByThisTool(HostObject frameHost)
        {
            if (frameHost is RoofBase roof)
            {
                var ret = roof.GetTopOrBottomFaces(true).Size > 1;
                if (ret)
                {
                    if (HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations)
                    {
                        ret = roof.GetTopOrBottomFaces(false).Size > 1;
                    }
                }
                return ret;
            }
            return false;
        }

        /// <summary>
        /// Deletes the frames of the framed hosts selected (else picked), or of the hosts of the frame elements
        /// selected: the frames' elements and the frames stored on the hosts, as reframing anew does.
        /// </summary>
        public Result PromptToDeleteFrames()
        {
            // An empty result returns Cancelled; otherwise each host's frames are deleted.
            var hosts = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_doc, _uiDoc, "");
            hosts.ForEach(x => DeleteFrames(x.FrameHost));
            return hosts.Any() ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>Deletes the host's frames: their elements and the frames stored on it.</summary>
        public static void DeleteFrames(FramingHost frameHost)
        {
            // Each stored frame's elements are removed first, then the frame data kept on the
            // host.
            WallAndFrames.Get(frameHost).Frames.ForEach(x => x.DeleteFrameFrom(frameHost));
            TotalFrameUtils.DeleteEntity(frameHost);
        }
    }
    public class FramingConfigurationsShower
    {
        public Result OpenFramingConfigurationWindow(BeamTypesCahce beamCache, BeamTypesCahce globalDetails, Document doc)
        {
            try
            {
                var x = WallPlusConfigRepository.GetConfigurationsRepository();// x is possible null

                GLOBAL_SETTINGS.GlobalBeamsCache = beamCache;

                var form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Framing);
                // The helper style applies only to wall, roof or floor frame types in Framing mode
                // when the help tool supports them.
                if ((GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame || GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.RoofFrame || GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame)
                    && GLOBAL_STATE.WPT == WallPlusType.Framing && GarveDex.HelpWindow.ToolTipModlessWindow.HelpWindowBase.IsFramingToolSupported())
                {
                    var s = form.FindResource("MainWindowHelperStyle");
                    form.Style = s as System.Windows.Style;
                    if (GarveDex.CommonControls.UI.PopupVideo.VideoPopupControlHelpers.ShouldShowPopup(GLOBAL_STATE.VersionMinor))
                    {
                        // The popup is attached on Loaded because the template's HelpButton can
                        // only be found once the template has been applied.
                        form.Loaded += (s, e) =>
                        {
                            var helpButton = form.Template.FindName("HelpButton", form) as System.Windows.Controls.Button;
                            if (helpButton != null)
                            {
                                GarveDex.CommonControls.UI.PopupVideo.VideoPopupControl.StartPopupWindow(helpButton, GLOBAL_STATE.VersionMinor, "InitialPopup");
                            }
                        };
                    }
                }
                // The validator is created with the form before initialization, and the check just
                // below can close the form through its missing-types report.
                new DataClasses.DefaultConfig.Validation.FrameConfigurationMissingTypesValidator(form, doc, null);

                form.InitFramingConfigurationWindow(doc, beamCache, globalDetails);
                // When the report closed the form, the method returns Succeeded without showing
                // the window.
                if (form.FromWasClosedByMissingTypesReport) return Result.Succeeded;
                form.SetTitle(Mui.Localization.GetString("globalCaptionDefaultFramingParameters"));
                form.Width = 1020;
                form.Height = 750;
                GarveDex.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(form, "FramingConfigurationWindowSettings.xml", true, true);
                GarveDex.Common.UI.RevitOwnerWindowHandler.SetOwner(form);
                GarveDex.DataAnalytics.GoogleAnalytics.Ga4TrackerHelper.AttachGATrakcingToWindow(form, false);
                // The window is shown through ApplyConfigurationManager, which gets a
                // UIApplication built from the document's application.
                new Classes.Framing.FramingServices.ApplyConfig.ApplyConfigurationManager(form, new UIApplication(doc.Application)).Show();
                form = null;
                beamCache = null;
                globalDetails = null;
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
                return Result.Failed;
            }
            return Result.Succeeded;
        }
    }
}
