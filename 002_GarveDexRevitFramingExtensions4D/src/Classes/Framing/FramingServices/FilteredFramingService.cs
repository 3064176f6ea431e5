/*
 * Frames the layers of one host object with a single framing configuration, first prompting the
 * user to pick a host if none is given. FrameLayers resolves the host and its layer info, then
 * FrameHostObjects rebuilds the document-wide beam and material caches in GLOBAL_SETTINGS, shows a
 * cancellable progress bar and asks GetValidatedLayersToFrame which layers to frame. Validation
 * lets the user reassign framing layer types when detection reports errors, drops virtual layers,
 * runs ApplyAdditionalFilters and keeps only error-free layers. Frames are collected from the
 * layers that received one, and the check-framings form is refreshed unless an early return
 * skipped it.
 */
#region Directives

#region System

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

#endregion

#region Autodesk

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

#endregion

#region Internal

using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using GarveDex.CollectionExtensions;
using GarveDex.CommonControls.UI.MessageBoxEx;
using GarveDex.ElementUtils;
using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Classes.Actions;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms.Converters;
using GarveDex.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Wpf.Extensions.Enums;
using static GarveDex.ElementUtils.HostObjectUtilities;
using static GarveDex.Revit.FramingExtensions4D.Classes.Selection.FramedHostObjectSelectionManager;

#endregion

#endregion

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// The configuration, pick mode and apply source are fixed at construction, while the
/// host-and-frames lookup can be filled in lazily later.
/// </summary>
public class FilteredFramingService(UIDocument uiDoc,
    FrameConfigurationInfo framingConfiguration,
    ConfigurationPickMode configurationPickMode,
    WallAndFrames hostAndFrames,
    ApplyFramingConfigurationSource applySource)
    : MultiHostFramingService(uiDoc)
{
    private readonly FrameConfigurationInfo _framingConfiguration = framingConfiguration;
    private readonly ConfigurationPickMode _configurationPickMode = configurationPickMode;

    /// <summary>
    /// May be null at construction; ApplyAdditionalFilters then loads it from the first layer's
    /// host and keeps it for every later layer and call.
    /// </summary>
    private WallAndFrames _hostAndFrames = hostAndFrames;

    /// <summary>
    /// Only the Opening source triggers the reframe and frame confirmation prompts in
    /// ApplyAdditionalFilters.
    /// </summary>
    private ApplyFramingConfigurationSource _applySource = applySource;

    /// <summary>
    /// When framingHost is null the caller's hostTypeAndLayers is ignored and rebuilt from the
    /// picked host's type.
    /// </summary>
    public Result FrameLayers(out List<TotalFrame> frames, FramingHost framingHost, HostObjectAttrbutesAndLayerInfo hostTypeAndLayers)
    {
        //for cases when we need to select a single host
        if (framingHost == null)
        {
            // The selection is cleared before the pick helper runs, so it starts from an empty
            // selection.
            SelectionUtils.ClearSelection(_uiDoc);

            //get the host for the selected host type
            framingHost = GetSelectedFrameHostToFrameOrPrompt(_uiDoc).FirstOrDefault();
            if (framingHost == null)
            {
                // Nothing picked: frames is set to an empty list, since out parameters must be
                // assigned before any return.
                frames = [];
                return Result.Cancelled;
            }
            // The host's object type is the key for looking up linked layer info; if none is
            // found, fresh info is built from the same type.
            var result = framingHost.ParentHost.GetHostObjectType();

            //if there is default config link for this host type select it and autmatically fill in the information
            hostTypeAndLayers = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(result) ?? new HostObjectAttrbutesAndLayerInfo(result);
        }

        // The selection is cleared on both paths before framing starts.
        SelectionUtils.ClearSelection(_uiDoc);
        // Always uses the configuration given at construction and the default conflict action,
        // DeleteAndReframe.
        return FrameHostObjects(framingHost, _framingConfiguration, hostTypeAndLayers, out frames);
    }

    /// <summary>
    /// A null host returns Succeeded with no frames; any exception is swallowed and reported as
    /// Failed, leaving frames as whatever was assigned so far.
    /// </summary>
    private Result FrameHostObjects(FramingHost framingHost, FrameConfigurationInfo framingConfiguration, HostObjectAttrbutesAndLayerInfo hostTypeAndLayers, out List<TotalFrame> frames, FrameAction frameActionForAllConflicts = FrameAction.DeleteAndReframe)
    {
        var returnValue = Result.Succeeded;
        frames = [];

        try
        {
            if (framingHost != null)
            {
                //cache  all the materials and beam types in the document
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc);

                //if there is no beams show an alert and open other ways to load
                if (!GLOBAL_SETTINGS.IsAnyBeamPresentIfNoPromptToLoad(_doc))
                    return Result.Failed;

                //set the started config to the version from the beams and material
                var globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, false) ;
                // This second cache build, made with false, is kept as the static details and is
                // also what layer validation receives.
                GLOBAL_SETTINGS.GlobalDetailsStatic = globalDetails;

                // The progress bar is shown before validation; the layer-type dialog hides it and
                // shows it again around its modal window.
                Progress.Show(FramingLocalizationUtils.GetString("messageCreatingFrame", ""), true, false);
                Progress.ShowCancelButton();

                //we want to refrence only the framed layers from the validation information
                var filteredLayers = GetValidatedLayersToFrame(framingHost, hostTypeAndLayers, framingConfiguration, globalDetails);

                // Calls the base overload that takes the layer list, not the public FrameLayers
                // above.
                var result = FrameLayers(filteredLayers, frameActionForAllConflicts);
                // A cancelled run returns before frames are collected, so the out list stays
                // empty.
                if (result == Result.Cancelled)
                    return Result.Cancelled;

                // Layers whose framing produced no frame are skipped, so frames can be shorter
                // than the validated list.
                frames = filteredLayers.Where(x => x.Frame!=null).Select(x => x.Frame).ToList();
            }
        }
        catch (Exception)
        {
            returnValue = Result.Failed;
        }
        finally
        {
            // Runs on every path, including the early returns, so the progress bar never stays
            // open.
            if (Progress.IsShown) Progress.Hide(true);
        }

        // Reached only when the try block ends without an early return, including after a caught
        // exception.
        RefreshCheckFreamingsForm(_doc);
        return returnValue;
    }

/// <summary>
/// Validates layers to frame from config, process the layer, update it with nessesary information and check if something is wrong
/// </summary>
/// <param name="framingHost"></param>
/// <param name="hostTypeAndLayers"></param>
/// <param name="framingConfiguration"></param>
/// <param name="globalDetails"></param>
/// <returns></returns>
private List<FrameLayerData> GetValidatedLayersToFrame(FramingHost framingHost, HostObjectAttrbutesAndLayerInfo hostTypeAndLayers, FrameConfigurationInfo framingConfiguration, BeamTypesCahce globalDetails)
{
    var layersToFrame = new List<FrameLayerData>();
    var configurationsRepository = WallPlusConfigRepository.GetConfigurationsRepository();
    var applyLayersToFrameProvider = new ApplyLayersToFrameProvider(_doc, configurationsRepository, globalDetails);

    // The configuration's type is mapped to a layer type that is offered in the dialog for layers
    // detection could not place.
    var frameLayerType = ConfigurationTypeToFrameLayerTypeMapper.MapTo(framingConfiguration.DefaultCommonFramingSettings.ConfigType);

            // If the host cannot be processed, the list stays empty but still passes through the
            // filters below.
            if (CanProcessHost(framingHost))
            {
                Progress.SetStatus(FramingLocalizationUtils.GetString("messageCollectingData", ""));
                var hostObjectAttributes = framingHost.ParentHost.GetHostObjectType();
                layersToFrame = applyLayersToFrameProvider.GetLayersToFrame(framingHost, framingConfiguration, hostObjectAttributes, hostTypeAndLayers);

                //there are some issues with the layer detection hence there is possiblity for user to specify layers to frame
                if (layersToFrame.Any(x => (FrameLayerValidationResult)x.ValidationResult != FrameLayerValidationResult.NoError))
                {
                    // On confirmation the dialog writes new types into
                    // hostTypeAndLayers.LayerInfo, so the second query sees them; on cancel the
                    // erroneous layers remain and are removed at the end.
                    if (SpecifyFrameLayerTypeForInvalidLayers(frameLayerType, hostTypeAndLayers.LayerInfo))
                    {
                        layersToFrame = applyLayersToFrameProvider.GetLayersToFrame(framingHost, framingConfiguration, hostObjectAttributes, hostTypeAndLayers);
                    }

                }
            }
    // Virtual layers are removed before the additional filters, so the opening prompts never
    // consider them.
    MultiHostFramingService.FilterOutVirtualLayers(layersToFrame);

    layersToFrame = ApplyAdditionalFilters(layersToFrame, configurationsRepository);

    // Only error-free layers survive, whether or not the user corrected anything.
    layersToFrame.RemoveAll(x => (FrameLayerValidationResult)x.ValidationResult != FrameLayerValidationResult.NoError);

    return layersToFrame;
}

/// <summary>
/// Returns true only when the dialog is confirmed; only then are the chosen types copied back onto
/// the host type's layer rows.
/// </summary>
private static bool SpecifyFrameLayerTypeForInvalidLayers(FrameLayerType frameLayerType, List<HostObjectLayerConfigVM> hostTypeLayers)
{
    var localizedEnum = new LocalizedEnum(typeof(FrameLayerType));

    var localizedFrameLayerType = localizedEnum.GetMultilanguageString(frameLayerType);

    var boldLayerType = "<b>" + localizedFrameLayerType + "</b>";
    var noLayerFound = String.Format(FramingLocalizationUtils.GetString("noLayerAssignedMessage", ""), boldLayerType );

    // Hidden rows get no view model, so their framing layer type is never changed.
    var layerVms = hostTypeLayers.Where(x => x.IsRowVisible)
        .Select(x =>
        {
            // Each row offers its current type and the configuration's type; when both are equal
            // the list holds the same value twice before filtering.
            List<EnumerationMember> allowedFrameLayerTypes = [new() { Description = localizedEnum.GetMultilanguageString(x.FramingLayerType), Value = x.FramingLayerType }, new() { Description = localizedFrameLayerType, Value = frameLayerType }];

            MultiBindingHostLink.FilterOutInvalidFramingLayers(allowedFrameLayerTypes, x);
            return new LayerVm
            {
                LayerNumber = x.Number,
                Function = x.Function,
                Material = x.Material,
                Thickness = x.Thickness,
                FrameLayerTypes = allowedFrameLayerTypes,
                SelectedFrameLayerType = x.FramingLayerType
            };
        })
        .ToList();
    var configSelectionVm = new ConfigSelectionVm(layerVms)
    {
        InstructionText = noLayerFound,
        IsFramingLayerTypeColumnVisible = true
    };
    // The progress bar is hidden while the modal dialog is open and shown again afterwards without
    // the text or cancel button it had before.
    Progress.Hide();
    var configSelectionWindow = new ConfigSelectionWindow(configSelectionVm);
    configSelectionWindow.InstructionTextBlock.Width = 500;
    var result = configSelectionWindow.ShowDialog();
    Progress.Show(false, false);

    // A dialog closed without a result counts the same as cancel.
    bool ret = result.HasValue && result.Value;

    if (ret)
    {
        foreach (var hostTypeLayer in hostTypeLayers)
        {
            // Rows are matched to view models by layer number.
            var layerVem = layerVms.Find(x => x.LayerNumber == hostTypeLayer.Number);
            if (layerVem != null)
                hostTypeLayer.FramingLayerType = layerVem.SelectedFrameLayerType;
        }
    }
    return ret;
}

protected override List<FrameLayerData> ApplyAdditionalFilters(List<FrameLayerData> layersToFrame, WallPlusConfigRepository configurationsRepository)
    {
        if (layersToFrame.Any())
        {
            //first handle already linked configuration it takes priority over non linked to support higher precidence override
            if (layersToFrame.Any(x => x.LayerLinkInfo != null && x.LayerLinkInfo.ConfigurationName == _framingConfiguration.ConfigurationName))
            {
                layersToFrame.RemoveAll(x => x.LayerLinkInfo == null || x.LayerLinkInfo.ConfigurationName != _framingConfiguration.ConfigurationName);
            }
            if(_applySource == ApplyFramingConfigurationSource.Opening)
            {
                // At most one question is asked per call; after a Yes, every remaining layer
                // passes without asking.
                var askedUser = false;
                foreach (var layer in layersToFrame)
                {
                    if (_hostAndFrames == null)
                        _hostAndFrames = WallAndFrames.Get(layer.FrameHost);

                    // An existing frame line is matched to the layer by comparing its main layer.
                    var correspondingFrameLine = _hostAndFrames?.Frames?.FirstOrDefault(x => x.LayerInfo?.MainLayer?.EqualsTo(layer.Layer) == true);

                    if (correspondingFrameLine != null)
                    {
                        // A frame created from the same initial configuration is kept without
                        // asking.
                        if (correspondingFrameLine.CommonWallFrameInfo.InitialConfigurationName == _framingConfiguration.ConfigurationName || askedUser == true)
                            continue;
                        else
                        {
                            askedUser = true;
                            if (!MessageBoxZaltezaUtils.ShowYesNoMessage(string.Format(FramingLocalizationUtils.GetString("labelWouldYouLikeToReFrameWithCurrentConfiguration", ""), _framingConfiguration.ConfigurationName)))
                            {
                                // Answering No empties the whole result, so no layer of the host
                                // is framed.
                                return [];
                            }
                        }
                    }
                    else
                    {
                        if (askedUser==false)
                        {
                            // The question is asked only for a layer whose link neither resolves
                            // to a named configuration nor carries a framing layer type other than
                            // None.
                            var isAlreadySetToFrame = layer.LayerLinkInfo != null && !string.IsNullOrWhiteSpace(configurationsRepository.GetConfiguration(layer.LayerLinkInfo)?.ConfigurationName);
                            var isMarkedToBeFramed = layer.LayerLinkInfo != null && layer.LayerLinkInfo.FramingLayerType != FrameLayerType.None;
                            if (!isAlreadySetToFrame && !isMarkedToBeFramed)
                            {
                                askedUser = true;
                                if (!MessageBoxZaltezaUtils.ShowYesNoMessage(string.Format(FramingLocalizationUtils.GetString("labelWouldYouLikeToFrameWithCurrentConfiguration", ""), _framingConfiguration.ConfigurationName)))
                                {
                                    return [];
                                }
                            }
                        }

                    }
                }
            }
        }

        return layersToFrame;
    }


}
