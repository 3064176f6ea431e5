/*
 * Divides the parts of a framed host's compound-structure layers into sheathing or paneling pieces
 * and offsets their faces around the host's frame openings. PromptToApply sets
 * SelectedFrameHostLayersConfig and FramesInHost for each picked host, then calls InitData, which
 * binds layers to parts and sorts them into external, internal and non-sheathing lists. Apply then
 * takes each part of each splittable layer, builds a PartJoinInfo in GetPartJoinInfo and hands it
 * to the overridable OffsetPart. SetPartOffsets offsets outer faces, offsets opening faces by the
 * closest frame's openings, applies offsets as cut-offs and fills OpeningProfileSplitCurves, which
 * DividePart then uses to split the part. Much state passes between calls through fields, so the
 * configuration and frames must be set before InitData, and InitData must run before any method
 * that reads _frameV or the join info.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using GarveDex.BimCore;
using GarveDex.CollectionExtensions;
using GarveDex.CompoundStructureExtensions;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.CompoundStructureExtensions.Utilities;
using GarveDex.Common.Model;
using GarveDex.ElementUtils;
using GarveDex.Geometry.Comparers;
using GarveDex.Geometry.DataClasses;
using GarveDex.Geometry.Extensions;
using GarveDex.GeometryAnalyzer.Analyzers;
using GarveDex.GeometryAnalyzer.ExtensionMethods;
using GarveDex.Repository.Common;
using GarveDex.Utilities;
using GarveDex.Repository.Configuration;
using GarveDex.Repository.Configuration.Interfaces;
using GarveDex.Repository.Repositories.Implementations;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.UnitUtilities;
using GarveDex.WorkshopDrawings.Model;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.ProgressBar;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.Beams;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.OffsetSplit;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.Analyzers.SideCutOut;
using GarveDex.GlobalConstants;
using PartUtils = Autodesk.Revit.DB.PartUtils;
using GarveDex.Wpf.Controls;
using GarveDex.Wpf.Extensions;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts
{
    /// <summary>
    /// Base for the sheathing and part managers: PromptToModifyPartSplit assigns either a
    /// SheathingManager or a PartManager to this type. OffsetPart and ApplyToLayers are empty here
    /// and do the actual work only in derived classes.
    /// </summary>
    public class SheathingPartManagerBase
    {
        /// <summary>
        /// Holds framingHost.Fv, assigned in InitData. Its LeftToRight, BottomToTop and Normal
        /// vectors drive every geometric test, so any method that reads it fails until InitData has
        /// run.
        /// </summary>
        private FrameVectors _frameV = null;
        /// <summary>
        /// Holds one entry for each layer of AllLayers that has at least one bound part. The
        /// entry's Parts keep only the parts that were asked to be split, so this list can be
        /// empty.
        /// </summary>
        protected List<LayerAndParts> SheathingLayersAndParts = new List<LayerAndParts>();
        /// <summary>
        /// Holds the parent host's mark, read in InitData and passed to SetPartsMarkParameters for
        /// every part that gets marked.
        /// </summary>
        private string _wallMark = "";
        


        /// <summary>
        /// Combines the optional sheathing and part configuration repositories, so that
        /// configurations can be looked up by framing layer type in both PromptForConfigSelection
        /// and Apply.
        /// </summary>
        protected IPartOrSheathingConfigurationVirtualRepository
            PartOrSheathingConfigRepo;

        protected PartResetManager ResetPartsManager = new PartResetManager();

        /// <summary>
        /// Maps a layer number to the configuration GUID the user picked in
        /// PromptForConfigSelection. In Apply, an entry here overrides the configuration linked to
        /// the layer.
        /// </summary>
        protected LayerIndexToConfigFromPromptConfigSelect LayerIndexToConfigFromPrompt = new LayerIndexToConfigFromPromptConfigSelect();

        /// <summary>
        /// Holds the split curves produced by AddOpeningLoopsAsSplitLines. That method replaces the
        /// list on every call, and DividePart reads it straight afterwards.
        /// </summary>
        protected List<SplittingCurve> OpeningProfileSplitCurves = new List<SplittingCurve>();

        /// <summary>
        /// Holds the layer entry whose part is being processed. Apply and ModifyPartSplit set it.
        /// SetFrameOpeningOffsets needs it to find the closest frame, and GetOpeningSettings reads
        /// its LayerIndex.
        /// </summary>
        protected LayerAndParts CurrentSplittingLayer;
        /// <summary>
        /// Holds the layer link configuration of the current host. It is set from
        /// ReadLayersAndConfigs before InitData, because InitData reads it through
        /// IsPartSplittingAllowed and IsHidePart.
        /// </summary>
        protected HostObjectAttrbutesAndLayerInfo SelectedFrameHostLayersConfig;
        /// <summary>
        /// Collects, for each opening id and layer index, the width-dependent settings that
        /// GetOpeningSettings resolved.
        /// </summary>
        protected OpeningsInfoForPersistence OpeningsForPersistence { get; } = new OpeningsInfoForPersistence();

        /// <summary>
        /// Set to _frameV.LeftToRight in InitData. It is the start-to-end direction that Apply and
        /// ModifyPartSplit pass to OffsetPart.
        /// </summary>
        private XYZ _starToEndDirection;
        /// <summary>
        /// Holds the start and end join data computed by GetWallStartEndJoinInfo in InitData.
        /// GetPartJoinInfo puts CloneObject results of them into each PartJoinInfo.
        /// </summary>
        protected WallJoinInfo _startJoinInfo;
        /// <summary>
        /// Holds every compound-structure layer of the parent host. A layer's LayerIndex is its
        /// position in this list, and both frame-search methods walk this order.
        /// </summary>
        protected List<CompoundStructureLayerInfo> AllLayers;
        protected WallJoinInfo _endJoinInfo;
        /// <summary>
        /// The host being processed, assigned in InitData. Its Fv vectors are read again inside
        /// SetPartOffsets and AddOpeningLoopsAsSplitLines.
        /// </summary>
        protected FramingHost FrameHost;
        /// <summary>
        /// Holds the frames of the current host, set by the caller before InitData.
        /// FindClosestFarmeToLayer searches them when opening offsets are placed.
        /// </summary>
        protected List<TotalFrame> FramesInHost;
        protected readonly Document Doc;
        /// <summary>
        /// The distance tolerance used both when matching an opening's location to a loop's curves
        /// and when building split lines.
        /// </summary>
        const double Tolerance = 0.4d;
        /// <summary>
        /// Holds the wood mark configuration, with its link layer type switched to Sheeting in the
        /// constructor. SetPartMarkParameters draws its default mark parameters from it.
        /// </summary>
        private readonly MarkConfig _markConf;

        /// <summary>
        /// Only the keys of this dictionary are read here. GetTConnectedWallForPart searches those
        /// walls for one whose bounding box holds a part end point.
        /// </summary>
        protected Dictionary<Wall, List<Part>> PartsOfWallsConnectedByTType = new Dictionary<Wall, List<Part>>();


        protected IEqualityComparer<XYZ> PointEqualityComparer = new PointEqualityComparer();

        /// <summary>
        /// Either repository may be null. Both are wrapped in one virtual repository that Apply and
        /// PromptForConfigSelection query by framing layer type.
        /// </summary>
        protected SheathingPartManagerBase(Document doc,
            PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>
                sheathingConfigRepository = null,
            PartOrSheathingConfigurationVmRepository<PartConfigurationVM>
                partConfigRepository = null)
        {
            Doc = doc;
            _markConf = MarkConfig.GetConfig(DataClasses.DefaultConfig.Config.ConfigurationType.Wood);
            _markConf.FrameLinkInfoLayerType = FrameLayerType.Sheeting;
            PartOrSheathingConfigRepo =
                new PartOrSheathingConfigurationVirtualRepository(sheathingConfigRepository, partConfigRepository);
        }


        /// <summary>
        /// InitData replaces these three lists on every call. Each holds the same LayerAndParts
        /// objects as SheathingLayersAndParts, so a LayerIndex written through one list is seen
        /// through the others.
        /// </summary>
        public List<LayerAndParts> InternalSheathingLayersAndParts { get; set; } = new List<LayerAndParts>();
        public List<LayerAndParts> ExternalSheathingLayersAndParts { get; set; } = new List<LayerAndParts>();
        public List<LayerAndParts> NonSheathingLayersAndParts { get; set; } = new List<LayerAndParts>();




        /// <summary>
        /// Collects hosts and their frames from the user's selection or pick, sorted by level and
        /// element id. pickFrameHosts is not passed on.
        /// </summary>
        public static List<WallAndFrames> GetWallsAndFrames(UIDocument uiDoc,
            bool pickFrameHosts = false, bool skipFramedWallChecking = false,
            string selectionMessage = "", bool useFrameHostOnlyIfAvailable = true)
        {
            var wallWithFramesList = SortUtilities.SortByLevelAndId(FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.ActiveView.Document, uiDoc, selectionMessage, false, skipFramedWallChecking, useFrameHostOnlyIfAvailable));
            // Clears the selection so that a later SelectPart or pick does not start from these
            // hosts.
            SelectionUtils.ClearSelection(uiDoc);
            return wallWithFramesList;
        }



        /// <summary>
        /// For walls, reads the join at each end vertex. A join that is neither 90 degrees nor
        /// 0/180 degrees gets SetV called on it. Any other host gets Unconnected ends with join
        /// type F on both sides.
        /// </summary>
        protected static void GetWallStartEndJoinInfo(FramingHost frameHost,
            out WallJoinInfo startJoinInfo, out WallJoinInfo endJoinInfo)
        {

            // The start and end vertex indices returned by CoreConnectionInfo choose which end
            // each join lookup describes.
            if (frameHost.ParentHost is Wall wall)
            {
                CoreConnectionInfo.GetWallStartEndPoints(wall, out var startVertexIndex, out var endVertexIndex);
                startJoinInfo = WallCoreConnectionUtilities.GetWallJoinTypeExtendedRefactored(frameHost.Document, wall, null,
                    startVertexIndex, 0);
                endJoinInfo = WallCoreConnectionUtilities.GetWallJoinTypeExtendedRefactored(frameHost.Document, wall, null,
                    endVertexIndex, 0);
              
                if (!WallJoinInfo.Is90DegreeConnection(startJoinInfo))
                {
                    if (!WallJoinInfo.IsZeroOr180DegreeConnection(startJoinInfo))
                    {
                        startJoinInfo.SetV();
                    }
                }
                if (!WallJoinInfo.Is90DegreeConnection(endJoinInfo))
                {
                    if (!WallJoinInfo.IsZeroOr180DegreeConnection(endJoinInfo))
                    {
                        endJoinInfo.SetV();
                    }
                }
            }
            else
            {
                // Non-wall hosts have no wall joins, so both ends are described as unconnected.
                startJoinInfo = new WallJoinInfo()
                {
                    ConnectionType = WallConnectionType.Unconnected,
                    Wall0JoinType = WallJoinType.F,
                    Wall1JoinType = WallJoinType.F,
                    WallJoinType = WallJoinType.F
                };
                endJoinInfo = new WallJoinInfo()
                {
                    ConnectionType = WallConnectionType.Unconnected,
                    Wall0JoinType = WallJoinType.F,
                    Wall1JoinType = WallJoinType.F,
                    WallJoinType = WallJoinType.F
                };
            }
        }
        /// <summary>
        /// Binds every layer to allParts, then keeps only the members of partsToSplit in each layer
        /// entry; allParts is still needed so that the binding sees the whole host. It fills the
        /// classification lists, sets the join info and the start-to-end direction, and writes
        /// LayerIndex. SelectedFrameHostLayersConfig must already be set, or every layer gets
        /// SplitParts and HidePart set to false. It returns the host it was given.
        /// </summary>
        protected FramingHost InitData(List<Part> partsToSplit, List<Part> allParts, FramingHost framingHost)
        {
            _frameV = framingHost.Fv;
          
            ExternalSheathingLayersAndParts = new List<LayerAndParts>();
            InternalSheathingLayersAndParts = new List<LayerAndParts>();
            NonSheathingLayersAndParts = new List<LayerAndParts>();
            _wallMark = ParameterUtilsAc.GetMark(framingHost.ParentHost);
            // IsFromNonSheathingLayer below is set for a layer that is not in the list this call
            // returns.
            var nonSheathingLayers = FrameAssemblyUtilities.GetSheetingLayers(framingHost);
            AllLayers = HostObjectProfileUtilities.GetAllLayers(framingHost.ParentHost);
            // Binds using the bottom-to-top direction of _frameV, so _frameV must be set first.
            var layersAndParts = HostObjectProfileUtilities.BindLayersWithParts(AllLayers, allParts, _frameV.BottomToTop);
            SheathingLayersAndParts = new List<LayerAndParts>();

            foreach (var layer in AllLayers)
            {
                // A layer whose binding or config lookup throws is left out of
                // SheathingLayersAndParts, and the loop goes on with the next layer.
                try
                {
                    var layerAndParts = layersAndParts.Find(x => x.Item1.EqualsTo(layer));
                    if (layerAndParts?.Item2 != null && layerAndParts.Item2.Count > 0)
                    {
                        // A layer entry is made only when the layer has bound parts, but its Parts
                        // list may end up empty if none of them are in partsToSplit.
                        var sheetingLayerAndParts = new LayerAndParts()
                        {
                            Layer = layerAndParts.Item1,
                            Parts = layerAndParts.Item2.FindAll(x => partsToSplit.Any(y => y.Id == x.Id)).ToList(),
                            SplitParts = IsPartSplittingAllowed(layerAndParts.Item1),
                            IsFromNonSheathingLayer = !nonSheathingLayers.Any(x => LayerComparer.IsEqual(Doc, x, layer)),
                            HidePart = IsHidePart(layerAndParts.Item1)
                        };
                        
                        // For any one layer these two flags are complements, because each test
                        // either uses IsCoreLayerExternal or its negation, or uses
                        // IsExteriorFromCore or its negation.
                        sheetingLayerAndParts.IsExternalSheathing = IsExternalSheathing(sheetingLayerAndParts.Layer, AllLayers, Doc);
                        sheetingLayerAndParts.IsInternalSheathing = IsInternalSheathing(sheetingLayerAndParts.Layer, AllLayers, Doc);

                        SheathingLayersAndParts.Add(sheetingLayerAndParts);
                    }
                }
                catch { }
            }

            // The part start and end used by GetPartJoinInfo and SetPartOffsets are measured along
            // this direction.
            _starToEndDirection = _frameV.LeftToRight;
           
            FrameHost = framingHost;
            GetWallStartEndJoinInfo(FrameHost, out _startJoinInfo, out _endJoinInfo);

            // Entries flagged IsFromNonSheathingLayer are kept out of both the external and
            // internal lists. Every other entry lands in exactly one of them, because the two
            // tests are complements.
            ExternalSheathingLayersAndParts = SheathingLayersAndParts.FindAll(x => IsExternalSheathing(x, AllLayers, Doc));
            InternalSheathingLayersAndParts = SheathingLayersAndParts.FindAll(x => IsInternalSheathing(x, AllLayers, Doc));
            NonSheathingLayersAndParts = SheathingLayersAndParts.FindAll(x => x.IsFromNonSheathingLayer);


            // LayerIndex becomes the layer's position in AllLayers, or -1 when LayerComparer finds
            // no match. GetPartJoinInfo compares these indexes to decide IsFirst.
            ExternalSheathingLayersAndParts.ForEach(x => x.Layer.LayerIndex = AllLayers.FindIndex(y => LayerComparer.IsEqual(Doc, x.Layer, y)));
            InternalSheathingLayersAndParts.ForEach(x => x.Layer.LayerIndex = AllLayers.FindIndex(y => LayerComparer.IsEqual(Doc, x.Layer, y)));
            NonSheathingLayersAndParts.ForEach(x => x.Layer.LayerIndex = AllLayers.FindIndex(y => LayerComparer.IsEqual(Doc, x.Layer, y)));

            return FrameHost;
        }

        

        private static bool IsInternalSheathing(LayerAndParts x, List<CompoundStructureLayerInfo> allLayers, Document doc)
        {
            return !x.IsFromNonSheathingLayer && IsInternalSheathing(x.Layer, allLayers, doc);
        }

        /// <summary>
        /// Core layers take the negation of IsCoreLayerExternal; other layers take the negation of
        /// IsExteriorFromCore. The LayerAndParts overload also excludes entries flagged
        /// IsFromNonSheathingLayer.
        /// </summary>
        private static bool IsInternalSheathing(CompoundStructureLayerInfo currentLayer, List<CompoundStructureLayerInfo> allLayers, Document doc)
        {
            if (currentLayer.IsInCoreBoundary)
            {
                return !IsCoreLayerExternal(currentLayer, allLayers, doc);
            }

            return !currentLayer.IsExteriorFromCore;
        }



        private static bool IsExternalSheathing(LayerAndParts x, List<CompoundStructureLayerInfo> allLayers, Document doc)
        {
            return !x.IsFromNonSheathingLayer && IsExternalSheathing(x.Layer, allLayers, doc);
        }

        /// <summary>
        /// Core layers ask IsCoreLayerExternal; other layers take IsExteriorFromCore directly. The
        /// LayerAndParts overload also excludes entries flagged IsFromNonSheathingLayer.
        /// </summary>
        private static bool IsExternalSheathing(CompoundStructureLayerInfo currentLayer, List<CompoundStructureLayerInfo> allLayers, Document doc)
        {
            if (currentLayer.IsInCoreBoundary)
            {
                return IsCoreLayerExternal(currentLayer, allLayers, doc);
            }

            return (currentLayer.IsExteriorFromCore);
        }


        /// <summary>
        /// Splits the core layers at their middle in AllLayers order. With 4 core layers, half is
        /// (4-1)/2 = 1, so positions 0 and 1 count as external and 2 and 3 as internal. With 3 core
        /// layers, half is 1, so positions 0 and 1 are external and position 2 is internal. A layer
        /// not found in the core, or a failure, counts as internal.
        /// </summary>
        private static bool IsCoreLayerExternal(CompoundStructureLayerInfo currentLayer, List<CompoundStructureLayerInfo> allLayers, Document doc)
        {
            try
            {
                var coreLayers = allLayers.Where(l => l.IsInCoreBoundary).Select((layer, index) => new { Layer = layer, Index = index }).ToList();
                var current = coreLayers.FindIndex(l => LayerComparer.IsEqual(doc, l.Layer, currentLayer));
                if (current != -1)
                {
                    // The integer division puts the middle layer of an odd count on the external
                    // side. With 5 core layers, half is 2, so positions 0, 1 and 2 are external.
                    var half = (coreLayers.Count - 1)/2;
                    if (current <= half)
                    {
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Returns false when there is no configuration, when the layer has no entry (the member
        /// access on a null entry throws and is caught), or when the value is unset.
        /// </summary>
        private bool IsPartSplittingAllowed(CompoundStructureLayerInfo layer)
        {
            try
            {
                return SelectedFrameHostLayersConfig?.FindInConfig(Doc, layer).AllowToSplitParts ?? false;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Same lookup as IsPartSplittingAllowed, reading HidePartsOfThisLayer and falling back to
        /// false in the same cases.
        /// </summary>
        private bool IsHidePart(CompoundStructureLayerInfo layer)
        {
            try
            {
                return SelectedFrameHostLayersConfig?.FindInConfig(Doc, layer).HidePartsOfThisLayer ?? false;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Hides only the parts held in SheathingLayersAndParts entries flagged HidePart, which are
        /// the parts InitData kept for splitting. A failure leaves any remaining parts as they are.
        /// </summary>
        public virtual void HideNonSheathingParts(List<Part> allParts)
        {
            try
            {
                SheathingLayersAndParts.Where(x => x.HidePart).SelectMany(x => x.Parts).ForEachExt(x => PartUtilities.HidePart(x, true));
            }
            catch { }
        }

        /// <summary>
        /// Shows a choice window only for layers whose configuration is variable and that allow
        /// splitting. Each row offers every configuration of the layer's framing layer type. On OK,
        /// each row's layer number and selected GUID are recorded for Apply.
        /// </summary>
        protected void PromptForConfigSelection()
        {
            // Each config is listed with its GUID and name, so the GUID chosen here can later be
            // matched in Apply against GetConfigurationIdentity().GUID.
            var layerVms = SelectedFrameHostLayersConfig.LayerInfo.Where(x => x.IsSheathingPanelingConfigVariable() && x.AllowToSplitParts.GetValueOrDefault()).Select(x =>
                {
                    var configs = PartOrSheathingConfigRepo.GetAllConfigurations(x.FramingLayerType)
                        .Select(y => new DisplayModel(y.GetConfigurationIdentity().GUID,
                            y.GetConfigurationIdentity().ConfigurationName)).ToList();
                    return new LayerVm()
                    {
                        LayerNumber = x.Number,
                        Function = x.Function,
                        Material = x.Material,
                        Thickness = x.Thickness,
                        SelectedConfigId = x.SheathingConfigurationGUID,
                        Configs = configs
                        
                    };
                })
                .ToList();
            // With no eligible layers, no window is shown and the prompt map is left unchanged.
            if (layerVms.Count == 0)
            {
                return;
            }

            var viewModel = new ConfigSelectionVm(layerVms)
            {
                InstructionText = Ac.Mui.Localization.GetString("globalCaptionSelectSheathingPanelingConfig"),
                IsSheathingColumnVisible = true,
               
            };
            var win = new ConfigSelectionWindow(viewModel);
            // The progress display is hidden while the modal window is open and revealed
            // afterwards, whether the window closed with OK or not.
            Progress.Hide();
            var res = win.ShowDialog();
            // A cancelled or closed window records nothing, so Apply falls back to each layer's
            // linked configuration.
            if (res.HasValue && res.Value)
            {
                viewModel.Layers.ForEach(x =>
                    {
                        LayerIndexToConfigFromPrompt.Add(x.LayerNumber, x.SelectedConfigId);
                    }
                );

            }

            Progress.Reveal();
        }
       
        /// <summary>
        /// Walks the given layer entries in order and offsets each part of the layers marked
        /// SplitParts. internalSheathing switches GetPartJoinInfo to pick the lowest-indexed layer
        /// as IsFirst. A user stop in the progress display ends the whole run before the next
        /// layer.
        /// </summary>
        protected void Apply(FramingHost frameHost, List<LayerAndParts> sheathingLayersAndParts, bool internalSheathing=false)
        {
            foreach (var sheathingLayerAndParts in sheathingLayersAndParts)
            {
                
                if (Progress.IsShown)
                {
                    if (Progress.WasTerminatedByUser)
                    {              
                        return;
                    }
                }
                // Layers with SplitParts false are skipped entirely; that flag came from
                // AllowToSplitParts in InitData.
                if (sheathingLayerAndParts.SplitParts)
                {
                    
                    
                    var splitLayerCriteriaMatch = SelectedFrameHostLayersConfig.FindInConfig(Doc, sheathingLayerAndParts.Layer);
                    if (splitLayerCriteriaMatch != null)
                    {
                        string configIdFromPrompt;
                        var configs = PartOrSheathingConfigRepo.GetAllConfigurations(splitLayerCriteriaMatch.FramingLayerType);
                        var sheathingConfig = PartOrSheathingConfigRepo.GetConfiguration(splitLayerCriteriaMatch);
                        // A prompt entry replaces the linked configuration. If its GUID matches no
                        // configuration of this type, sheathingConfig becomes null and the layer
                        // is skipped.
                        if (LayerIndexToConfigFromPrompt.TryGetValue(splitLayerCriteriaMatch.Number, out configIdFromPrompt))
                        {
                            sheathingConfig = configs.FirstOrDefault(x => x.GetConfigurationIdentity().GUID == configIdFromPrompt);
                        }

                        // A layer without a usable configuration is skipped silently. One with
                        // invalid dimensions shows one warning for that layer and is not split.
                        if (sheathingConfig != null && sheathingConfig.HasConfig())
                        {
                            if (!sheathingConfig.IsDimensionsValid())
                            {
                                Ac.Mui.Localization.GetString("globalMessageSheathingOrPanelingDimensionsAreInvalid").ShowMessage1(MessageBoxIcon.Warning);
                            }
                            else
                            {
                                // Each part is handled on its own: a failure in one is swallowed
                                // and the next part still runs.
                                foreach (var sheetingPart in sheathingLayerAndParts.Parts)
                                {                     
                                    try
                                    {
                                        // The layer entry is looked up across all layers, not only
                                        // the list passed in, and stored so that the opening
                                        // offset code called from OffsetPart knows the part's
                                        // layer.
                                        CurrentSplittingLayer = SheathingLayersAndParts.Find(x => x.Parts.Any(y => y.Id == sheetingPart.Id));
                                        var ids = new List<ElementId>() { sheetingPart.Id };
                                        // Parts that Revit's PartUtils does not allow to be
                                        // divided are skipped.
                                        if (PartUtils.ArePartsValidForDivide(Doc, ids))
                                        {

                                            var partJoinInfo = GetPartJoinInfo(frameHost, sheathingLayersAndParts, internalSheathing, sheathingLayerAndParts, sheetingPart);
                                            OffsetPart(sheetingPart, sheathingConfig, partJoinInfo, _starToEndDirection);
                                           

                                        }
                                    }
                                    catch { }
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the data OffsetPart needs for one part: its extreme points, the T-connected walls
        /// at both ends, clones of the host's end joins, and the wall and layer widths. The layer
        /// list decides IsFirst, the layer with the highest LayerIndex on the external side or the
        /// lowest when internalSheathing is set. calculateOnlyOuterInnerData skips the geometry and
        /// RecalculateJoinInfo.
        /// </summary>
        protected PartJoinInfo GetPartJoinInfo(FramingHost frameHost, List<LayerAndParts> externalSheathingLayersAndParts, bool internalSheathing, LayerAndParts sheathingLayerAndParts, Part sheetingPart, bool calculateOnlyOuterInnerData = false)
        {
            XYZ partCenterMostStartPoint = null;
            XYZ partCenterMostEndPoint = null;
            XYZ partCenterMostTopStartPoint = null;
            XYZ partCenterMostTopEndPoint = null;
            // The four extreme points are found along the start-to-end direction, the frame normal
            // and bottom-to-top.
            if (!calculateOnlyOuterInnerData)
            {
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(sheetingPart, _starToEndDirection,
                    _frameV.Normal, _frameV.BottomToTop, ref partCenterMostStartPoint,
                    ref partCenterMostEndPoint, ref partCenterMostTopStartPoint, ref partCenterMostTopEndPoint);
            }
            // When the geometry step was skipped the points are null, so both wall lookups return
            // null.
            var partStartTConnectedWall = GetTConnectedWallForPart(partCenterMostStartPoint);
            var partEndTConnectedWall = GetTConnectedWallForPart(partCenterMostEndPoint);
           
            // IsFromCoreLayer carries the IsFromNonSheathingLayer flag that InitData set.
            var partJoinInfo = new PartJoinInfo()
            {
                Part = sheetingPart,
                PartStartConnectedTWall = partStartTConnectedWall,
                PartEndConnectedTWall = partEndTConnectedWall,
                PartStartPoint = partCenterMostStartPoint,
                PartEndPoint = partCenterMostEndPoint,
                PartTopStartPoint = partCenterMostTopStartPoint,
                PartTopEndPoint = partCenterMostTopEndPoint,
                StartJoinInfo = _startJoinInfo.CloneObject(),
                EndJoinInfo = _endJoinInfo.CloneObject(),
                WidthOfWall = frameHost.ParentHost.GetThickness(),
                WidthOfLayer = sheathingLayerAndParts.Layer.Layer.Width,
                IsFromCoreLayer = sheathingLayerAndParts.IsFromNonSheathingLayer
            };
            if (!calculateOnlyOuterInnerData)
            {
                partJoinInfo.RecalculateJoinInfo();
            }

            partJoinInfo.IsOuter = sheathingLayerAndParts.IsExternalSheathing;
            // Example: external layers with LayerIndex 0 and 1 make the layer with index 1 first;
            // internal layers with 5 and 6 make index 5 first. The list must not be empty, because
            // Max and Min throw on an empty list.
            partJoinInfo.IsFirst = externalSheathingLayersAndParts.Max(x => x.Layer.LayerIndex) == sheathingLayerAndParts.Layer.LayerIndex;
            if (internalSheathing)
            {
                partJoinInfo.IsFirst = externalSheathingLayersAndParts.Min(x => x.Layer.LayerIndex) == sheathingLayerAndParts.Layer.LayerIndex;
            }

            if (sheathingLayerAndParts.IsFromNonSheathingLayer)
            {
                sheathingLayerAndParts.IsFromNonSheathingLayer = true;
            }

            return partJoinInfo;
        }

        /// <summary>
        /// Empty here. Apply and ModifyPartSplit call it for each part with the chosen
        /// configuration, so derived managers supply the actual offsetting and splitting.
        /// </summary>
        public virtual void OffsetPart(Part sheetingPart, PartOrSheathingConfiguration sheathingConfig,
            PartJoinInfo partJoinInfo, XYZ starToEndDirection)
        {
            
        }

        /// <summary>
        /// Runs in order: mark parameters, outer-face offsets, a regeneration, opening face
        /// offsets, a second regeneration, cut-off, split lines, and finally partJoinInfo updated
        /// to the new extents. Geometry is read again after each change because the earlier faces
        /// no longer describe the part. Any failure ends the steps and returns whichever part was
        /// reached, which can be the part produced by the cut-off.
        /// </summary>
        protected Part SetPartOffsets(Part sheetingPart, XYZ starToEndDirection,
            SheathingLayout sheathingLayout, PartConnectionSettings startConnectionSettings,
            PartConnectionSettings endConnectionSettings, PartJoinInfo partJoinInfo,
            Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> layerOffsets, StudMarkParameters markParameters)
        {
            // Offsets are applied in steps: first the outer faces of the part are offset,
            // then the openings are offset, the offsets are applied as cut-offs and finally
            // the opening loops are added as split lines.
            try
            {

                // A null markParameters lets SetPartMarkParameters choose them from
                // partJoinInfo.IsFirst.
                SetPartMarkParameters(partJoinInfo, new List<Part>() { sheetingPart }, markParameters);

                var faces = FaceUtils.GetFacesAll(sheetingPart, out var transform);
                var lgtr = starToEndDirection;
                var btt = _frameV.BottomToTop;

                var partFrontFace = PartUtilities.GetPartFrontFace(faces, transform, FrameHost.Fv.Normal);
                var partProfileModel = ProfileCurveModelAnalyzer.GetProfileCurveModel(BaseProfileManager.CalculateProfileFromFace(partFrontFace), null, lgtr, btt);

                // Openings are runs of concave edges of the front face, found along the profile's
                // outline order. They decide below whether a top or bottom offset applies.
                var openings = GetOpenings(partFrontFace.GetConcaveEdges().Select(x => x.AsCurve()).ToList(), partProfileModel.AllCurves);

                // Offsets are used unchanged except on floors and roofs, where ConvertOffset may
                // re-express them against the face normal.
                Func<XYZ, bool, double, double> 
                    convertOffset = (vector, applyHorizontally, offset) => offset;
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    convertOffset = ConvertOffset;
                }

                // Only faces the part allows to offset, and only planar ones, are touched. Each
                // such face gets an offset, 0 when no rule matches, so earlier offsets on it are
                // overwritten.
                foreach (var face in faces)
                {
                    if (sheetingPart.CanOffsetFace(face))
                    {
                        if (face is PlanarFace pf)
                        {
                            var faceCurves = pf.GetEdgesAsCurves().ToList();
                            var normal = pf.ComputeNormal(new UV(pf.Origin.X, pf.Origin.Y));

                            double offset = 0;

                            // A face is top when one of its edges lies on the profile's top curves
                            // and its normal points up. It is sloped when its normal is not at 0,
                            // 180 or 360 degrees to bottom-to-top in the frame plane. Sloped and
                            // flat tops read separate settings.
                            if (IsFaceTop(pf, partProfileModel, btt))
                            {
                                if (!DoubleUtilities.Is0Or180Or360Angle(AngleUtils.GetAngleOnPlane(FaceUtils.GetNormal(pf), btt, _frameV.Normal, false, false, false)))
                                {
                                    //If sloped face check its projection along btt direction over openings
                                    offset = IsApplyFaceOffsetNearOpening(openings, faceCurves, sheathingLayout.TopSlopedMinimalOpeningWidth) ?
                                        convertOffset(normal, sheathingLayout.ApplyHorizontallyTopSloped, sheathingLayout.TopSlopedOffset) : 0;
                                }
                                else
                                {
                                    //If part top or bottom face is oriented parallaly to normal direction than there is no need
                                    //to check nothing - just add maximal offset. This is a Top Part type 
                                    offset = IsApplyFaceOffsetNearOpening(openings, faceCurves, sheathingLayout.TopMinimalOpeningWidth) ? convertOffset(normal, sheathingLayout.ApplyHorizontallyTop, sheathingLayout.TopOffset) : 0;
                                }
                            }
                            else if (IsBottom(pf, partProfileModel, btt))
                            {
                                // Bottom faces mirror the top case with the downward direction,
                                // and their offset is negated.
                                if (!DoubleUtilities.Is0Or180Or360Angle(AngleUtils.GetAngleOnPlane(FaceUtils.GetNormal(pf), btt.Negate(), _frameV.Normal, false, false, false)))
                                {
                                    //If sloped face check its projection along btt direction over openings
                                    offset = IsApplyFaceOffsetNearOpening(openings, faceCurves, sheathingLayout.BottomSlopedMinimalOpeningWidth) ?
                                    -convertOffset(normal, sheathingLayout.ApplyHorizontallyBottomSloped, sheathingLayout.BottomSlopedOffset) : 0;                                 
                                }
                                else
                                {
                                    //If part top or bottom face is oriented parallaly to normal direction than there is no need
                                    //to check nothing - just add maximal offset. This is a Bottom Part type. 
                                    offset = IsApplyFaceOffsetNearOpening(openings, faceCurves, sheathingLayout.BottomMinimalOpeningWidth) ? -convertOffset(normal, sheathingLayout.ApplyHorizontallyBottom, sheathingLayout.BottomOffset) : 0;
                                }
                            }
                            else if (IsFaceOnPartEnds(pf, partJoinInfo))
                            {
                                // End faces whose normal equals the start-to-end direction take
                                // the end extension plus EndOffset. The reverse direction takes
                                // the start extension plus StartOffset. Faces only tilted toward
                                // an end take the extension alone.
                                if (VectorUtils.IsVectorsEqual(normal, starToEndDirection))
                                {
                                    offset = endConnectionSettings.PartExtension + sheathingLayout.EndOffset;
                                }
                                else if (VectorUtils.IsVectorsEqual(normal, starToEndDirection.Negate()))
                                {
                                    offset = startConnectionSettings.PartExtension + sheathingLayout.StartOffset;
                                }
                                else if (IsFaceOnPartEndsAndIsVFace(pf, partJoinInfo, starToEndDirection, normal))
                                {
                                    if (VectorUtils.IsVectorPointingToSide(normal, starToEndDirection, 0d))
                                    {
                                        offset = endConnectionSettings.PartExtension;
                                    }
                                    else if (VectorUtils.IsVectorPointingToSide(normal, starToEndDirection.Negate(), 0d))
                                    {
                                        offset = startConnectionSettings.PartExtension;
                                    }
                                }
                            }

                           
                            sheetingPart.SetFaceOffset(pf, offset);      

                        }
                    }

                }

                // The new offsets must be regenerated into the part before its faces and front
                // profile can be read again for the opening step.
                DocumentRefreshUtils.RegenerateDocument(sheetingPart.Document);
 
                faces = FaceUtils.GetFacesAll(sheetingPart, out transform);
                partFrontFace = PartUtilities.GetPartFrontFace(faces, transform, FrameHost.Fv.Normal);
                partProfileModel = ProfileCurveUtils.GetFaceProfileModel(partFrontFace, lgtr, btt);
                // Returns the frame whose openings were applied, or null. That frame decides below
                // which loops become split lines.
                var fOpening = SetFrameOpeningOffsets(sheetingPart, partProfileModel, faces, partFrontFace, lgtr,
                    btt, layerOffsets);
                DocumentRefreshUtils.RegenerateDocument(sheetingPart.Document);

                // The cut-off can replace the part, so everything after this reads the part it
                // returns.
                sheetingPart = new OffsetAsSplitOfParts(FrameHost).ApplyOffsetAsCutOff(sheetingPart, sheathingLayout);
                faces = FaceUtils.GetFacesAll(sheetingPart, out transform);
                partFrontFace = PartUtilities.GetPartFrontFace(faces, transform, FrameHost.Fv.Normal);
                partProfileModel = ProfileCurveUtils.GetFaceProfileModel(partFrontFace, lgtr, btt);

                // Refills OpeningProfileSplitCurves from the cut part's loops; DividePart splits
                // by them.
                AddOpeningLoopsAsSplitLines(partProfileModel, partFrontFace, fOpening,
                    PlaneUtils.GetPlane(partFrontFace), Tolerance, starToEndDirection, sheetingPart, layerOffsets);
                // The extents are measured again on the final part so that later users of
                // partJoinInfo see the offset size.
                XYZ strtPointMax = null, endPointMax = null, topStartPoint = null, topEndPoint = null;
                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(sheetingPart, starToEndDirection,
                    FrameHost.Fv.Normal, FrameHost.Fv.BottomToTop,
                    ref strtPointMax, ref endPointMax,
                    ref topStartPoint, ref topEndPoint);
                partJoinInfo.PartStartPoint = strtPointMax;
                partJoinInfo.PartEndPoint = endPointMax;
                partJoinInfo.PartTopEndPoint = topEndPoint;
                partJoinInfo.PartTopStartPoint = topStartPoint;

            }
            catch { }
            return sheetingPart;
        }

        /// <summary>
        /// Walks allCurves in outline order and groups each run of consecutive curves found among
        /// the concave curves into one opening; a non-concave curve ends the run. Example: A
        /// (concave), B (concave), C, D (concave) gives the openings [A, B] and [D].
        /// </summary>
        private static List<PartOpening> GetOpenings(List<Curve> concaveCurves, List<Curve> allCurves)
        {
            var previous = false;
            var current = new PartOpening();
            var openingsCurves = new List<PartOpening>();
            foreach (var curve in allCurves)
            {
                if (CurveUtils.IsCurvesEqualAnyDirection(curve, concaveCurves))
                {
                    if (!previous)
                    {
                        current = new PartOpening();
                        openingsCurves.Add(current);
                        previous = true;
                    }

                    current.AddCurve(curve);
                }
                else
                {
                    previous = false;
                }
            }

            return openingsCurves;
        }

        /// <summary>
        /// The first opening sharing exactly one curve with the face's edges decides: the offset
        /// applies only if that opening's shortest curve is at least minOpeningEdge. Example:
        /// lengths 0.5, 1.2, 0.5 against 0.8 give false, so the face offset is 0. With no such
        /// opening the offset always applies.
        /// </summary>
        private static bool IsApplyFaceOffsetNearOpening(List<PartOpening> openings, List<Curve> faceCurves, double minOpeningEdge)
        {

            foreach (var opening in openings)
            {
                var equalCurves = opening.Curves.Where(x => faceCurves.Any(y => x.AreEqualInAnyDirection(y))).ToList();
                
                if (equalCurves.Count == 1)
                {
                    var length = opening.Curves.OrderBy(x => x.Length).First().Length;
                    return length.CompareTo(minOpeningEdge) >= 0;
                }
            }

            return true;
        }

        /// <summary>
        /// True when an edge of the face lies on the profile's top curves and the face normal
        /// points to the top direction.
        /// </summary>
        private static bool IsFaceTop(PlanarFace pf, ProfileCurveModel partProfileModel, XYZ topDirection)
        {
            var isTopFace = true;
            try
            {
                isTopFace = IsAnyCurveEqualToFaceEdge(partProfileModel.TopCurves, pf);
                if (isTopFace)
                {
                    isTopFace = isTopFace && VectorUtils.IsVectorPointingToSide(pf.GetNormal(), topDirection);
                }
            }
            catch { }

            return isTopFace;
        }
        /// <summary>
        /// The general form of IsFaceTop: true when an edge of the face lies on one of the given
        /// curves and its normal points to the given direction. OffsetOpeningByLoop uses it for all
        /// four sides of a loop.
        /// </summary>
        private static bool IsFaceEdgeOnAnyCurveAndNormalValidToDirection(PlanarFace pf, List<Curve> curves, XYZ direction)
        {
            var isTopFace = true;
            try
            {
                isTopFace = IsAnyCurveEqualToFaceEdge(curves, pf);
                if (isTopFace)
                {
                    isTopFace = isTopFace && VectorUtils.IsVectorPointingToSide(pf.GetNormal(), direction);
                }
            }
            catch { }

            return isTopFace;
        }
        /// <summary>
        /// An edge counts when it equals a curve in either direction within 0.0001, or when
        /// IntersectionUtils reports it as a subset of or equal to that curve. Any failure returns
        /// false.
        /// </summary>
        public static bool IsAnyCurveEqualToFaceEdge(List<Curve> curves, Face face)
        {
            try
            {
                return FaceUtils.GetEdgesAsCurves(face)
                    .Any(edgeCurve => curves.Any(curve => CurveExtensions.AreEqualInAnyDirection(edgeCurve, curve, 0.0001) ||
                                                          IntersectionUtils.IsCurvesSubsetOrEqual(edgeCurve, curve)));
            }
            catch { }

            return false;
        }

        /// <summary>
        /// The mirror of IsFaceTop, using the profile's bottom curves and a normal pointing against
        /// the top direction.
        /// </summary>
        private static bool IsBottom(PlanarFace pf, ProfileCurveModel partProfileModel, XYZ topDirection)
        {
            var isBottom = true;
            try
            {
                isBottom = IsAnyCurveEqualToFaceEdge(partProfileModel.BottomCurves, pf);
                if (isBottom)
                {
                    isBottom = isBottom && VectorUtils.IsVectorPointingToSide(pf.GetNormal(), topDirection.Negate());
                }
            }
            catch { }

            return isBottom;
        }
        /// <summary>
        /// True for a face lying on a part end (one end point's distance to its plane equals 0)
        /// whose normal is within 1.55334303 radians of the start-to-end direction or its reverse.
        /// That limit is below π/2, so a normal at right angles to the direction does not qualify.
        /// </summary>
        protected static bool IsFaceOnPartEndsAndIsVFace(PlanarFace pf, PartJoinInfo partJoinInfo, XYZ startToEndDirection, XYZ faceNormal)
        {
            if (IsFaceOnPartEnds(pf, partJoinInfo, out var minDistance))
            {
                if (minDistance.IsDoublesEqual(0))
                {
                    if (AngleUtils.GetAngle(faceNormal, startToEndDirection, Math.PI) < 1.55334303 || AngleUtils.GetAngle(faceNormal, startToEndDirection.Negate(), Math.PI) < 1.55334303)
                    {
                        return true;
                    }
                    
                }
                
            }

            return false;
        }
        protected static bool IsFaceOnPartEnds(PlanarFace pf, PartJoinInfo partJoinInfo)
        {
            return IsFaceOnPartEnds(pf, partJoinInfo, out _);
        }

        /// <summary>
        /// Projects the part's start and end points onto the face plane and measures each distance
        /// along the plane normal. The face is an end when either distance is under half the layer
        /// width, for example under 0.05 for a width of 0.1. minDistance reports the smaller
        /// distance. Null end points make the call fail, which returns false.
        /// </summary>
        private static bool IsFaceOnPartEnds(PlanarFace pf, PartJoinInfo partJoinInfo, out double minDistance)
        {
            minDistance = double.MaxValue;
            var isEnd = false;
            try
            {
                var plane = pf.GetPlane();
                var pfStart = ProjectionUtils.PointProjectionOnPlane(plane, partJoinInfo.PartStartPoint);
                var pfEnd = ProjectionUtils.PointProjectionOnPlane(plane, partJoinInfo.PartEndPoint);
                double d0 = partJoinInfo.PartStartPoint
                    .GetDistance(pfStart, plane.Normal);
                double d1 = partJoinInfo.PartEndPoint
                    .GetDistance(pfEnd, plane.Normal);
                isEnd = (d0 < partJoinInfo.WidthOfLayer / 2 || d1 < partJoinInfo.WidthOfLayer / 2);
                minDistance = DoubleUtilities.GetMin(d0, d1);
            }
            catch { }

            return isEnd;
        }

        /// <summary>
        /// With more than one frame it first takes a frame on the part's own layer, when allowed.
        /// Otherwise it steps away from the part layer, toward lower indexes when a core layer was
        /// met at or before it and toward higher ones otherwise. It returns the first frame on such
        /// a layer whose beams are all outside the nailing free zone, or null if none qualifies. A
        /// single frame is always returned; no frames gives null.
        /// </summary>
        public static TotalFrame FindClosestFarmeToLayer(Document doc,
            List<CompoundStructureLayerInfo> allLayers, List<TotalFrame> framesInHost, CompoundStructureLayerInfo partLayer,
            bool ifFrameAvailableInLayerTakeIt = true)
        {
            TotalFrame closet = null;
            try
            {
                if (framesInHost.Count > 1)
                {
                    if (ifFrameAvailableInLayerTakeIt)
                    {
                        closet = framesInHost.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, partLayer));
                        if (closet != null)
                        {
                            return closet;
                        }
                    }
                    // Example: layers [finish, sheathing, stud core, board]. For the board (index
                    // 3) the core at index 2 was met first, so indexes 2, 1, 0 are searched. For
                    // the sheathing (index 1) no core was met yet, so indexes 2 and 3 are
                    // searched.
                    var isCoreLayer = false;
                    var indexOfCoreLayer = 0;
                    for (int index = 0; index < allLayers.Count; index++)
                    {
                        var compoundStructureLayerInfo = allLayers[index];
                        if (!isCoreLayer)
                        {
                            isCoreLayer = compoundStructureLayerInfo.IsInCoreBoundary;
                        }
                        if (LayerComparer.IsEqual(doc, compoundStructureLayerInfo, partLayer))
                        {
                            indexOfCoreLayer = index;
                            break;
                        }

                    }

                    if (isCoreLayer)
                    {
                        for (var index = indexOfCoreLayer - 1; index >= 0; index--)
                        {
                            var pretenderLayer = allLayers[index];
                            closet = framesInHost.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if (closet != null)
                            {
                                var allBeamsOfFrame = closet.GetAllFrameBeams(doc);
                                //Take the frame only if none of its beams is a nailing free zone member.
                                if (allBeamsOfFrame.All(beam => !beam.IsNailingFreeZoneMember()))
                                {
                                    return closet;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (var index = indexOfCoreLayer + 1; index < allLayers.Count; index++)
                        {
                            var pretenderLayer = allLayers[index];
                            closet = framesInHost.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if (closet != null)
                            {
                                var allBeamsOfFrame = closet.GetAllFrameBeams(doc);
                                //Take the frame only if none of its beams is a nailing free zone member.
                                if (allBeamsOfFrame.All(beam => !beam.IsNailingFreeZoneMember()))
                                {
                                    return closet;
                                }
                            }
                        }
                    }
                    closet = null;
                }
                else if(framesInHost.Any())
                {
                    // With exactly one frame it is taken whatever its layer is, and no nailing
                    // free zone check is done.
                    closet = framesInHost[0];
                }
            }
            catch { }

            return closet;
        }


        /// <summary>
        /// Tries FindFramesToSplitByUsingLinkInfo first and returns its result when it is not null.
        /// Otherwise it returns all frames on the first layer found, starting from the part's own
        /// layer (only if that layer is configured to split by itself) and then searching in the
        /// same directions as FindClosestFarmeToLayer. A host with no frames gives an empty list.
        /// </summary>
        public static List<SplitByFrame> FindClosestFarmeToLayerA(FramingHost frameHost,
            List<CompoundStructureLayerInfo> allLayers, CompoundStructureLayerInfo partLayer
            )
        {
            List<TotalFrame> closets = null;
            try
            {
                var splBys = FindFramesToSplitByUsingLinkInfo(frameHost, allLayers, partLayer);
                if (splBys != null)
                {
                    return splBys;
                }

                var doc = frameHost.Document;
                var framesInHost = frameHost.ParentHost.GetAllTotalFramesFromElement();
                // When neither search loop runs, because the part layer sits at the end of its
                // search direction, closets still holds the same-layer frames from the first
                // lookup, and the final return wraps those.
                if(framesInHost.Count >= 1)
                {
                    closets = framesInHost.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, partLayer));
                    if (closets.Any())
                    {
                        var config = Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(frameHost.ParentHost.GetHostObjectType(), null).FindInConfig(frameHost.Document, partLayer);
                        //Take closest frame host always if layer has dedicated configuration - in this
                        // case don't look at the rest of co-instance layers  
                        if (config?.SplitSheathingByThisLayer??false)
                        {
                            return ToSplitByFrame(frameHost, closets, true);
                        }
                    }
                    // isStructCore records whether a layer with structural material inside the
                    // core was met at or before the part layer.
                    var isCoreLayer = false;
                    var isStructCore = false;
                    var indexOfCoreLayer = 0;
                    for (int index = 0; index < allLayers.Count; index++)
                    {
                        var compoundStructureLayerInfo = allLayers[index];
                        if (!isCoreLayer)
                        {
                            isCoreLayer = compoundStructureLayerInfo.IsInCoreBoundary;
                        }
                        if (!isStructCore)
                        {
                            isStructCore = compoundStructureLayerInfo.IsStructuralMaterialIndexInCoreBoundary;
                        }
                        if (LayerComparer.IsEqual(doc, compoundStructureLayerInfo, partLayer))
                        {
                            indexOfCoreLayer = index;
                            break;
                        }

                    }

                    var isCore = isCoreLayer;

                    // Spcecifical case when only cladding layer determine core layers list if structural material are defoned 
                    // in core and not those where solid or substrate layers. 

                    if (isCoreLayer && !isStructCore)
                    {
                        // Moves the start index to just past the first structural core layer that
                        // follows, so the backward search below begins at that structural layer.
                        // Example: core [cladding 2, solid 3 (structural)] with the part on 2
                        // gives a start of 4, and the search visits 3 first.
                        for (int index = indexOfCoreLayer + 1; index < allLayers.Count; index++)
                        {
                            var compoundStructureLayerInfo = allLayers[index];
                            if (!compoundStructureLayerInfo.IsInCoreBoundary)
                            {
                                break;
                            }
                            if (compoundStructureLayerInfo.IsStructuralMaterialIndexInCoreBoundary)
                            {
                                indexOfCoreLayer = index + 1;
                                break;
                            }
                        }
                    }

                    if (isCore)
                    {
                        for (var index = indexOfCoreLayer - 1; index >= 0; index--)
                        {
                            var pretenderLayer = allLayers[index];
                            closets = framesInHost.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if (closets.Any())
                            {
                                return ToSplitByFrame(frameHost, closets);
                            }
                        }
                    }
                    else
                    {
                        for (var index = indexOfCoreLayer + 1; index < allLayers.Count; index++)
                        {
                            var pretenderLayer = allLayers[index];
                            closets = framesInHost.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if (closets.Any())
                            {
                                return ToSplitByFrame(frameHost, closets);
                            }
                        }
                    }
                }
                else
                {
                    return ToSplitByFrame(frameHost, new List<TotalFrame>());
                }

            }
            catch { }

            

            // Reached when nothing returned earlier: an empty search gives an empty list, and a
            // failure wraps whatever closets held.
            return ToSplitByFrame(frameHost, closets);
        }

        /// <summary>
        /// Uses the same search as FindClosestFarmeToLayerA, but a layer's frames are returned only
        /// when that layer's link configuration has SplitSheathingByThisLayer set. It returns null,
        /// not an empty list, when no frames exist, nothing qualifies or a call fails, which tells
        /// FindClosestFarmeToLayerA to fall back to its own search.
        /// </summary>
        public static List<SplitByFrame> FindFramesToSplitByUsingLinkInfo(FramingHost frameHost,
            List<CompoundStructureLayerInfo> allLayers, CompoundStructureLayerInfo partLayer)
        {

            try
            {
                var hostHostObjectTypeAttributes = Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(frameHost.ParentHost.GetHostObjectType(), null);


                var doc = frameHost.Document;
                var framesInHost = frameHost.ParentHost.GetAllTotalFramesFromElement();
                if (framesInHost.Count >= 1)
                {
                    var closets = framesInHost.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, partLayer));
                    if (closets.Any())
                    {
                        var config = hostHostObjectTypeAttributes.FindInConfig(frameHost.Document, partLayer);
                        //Take closest frame host always if layer has dedicated configuration - we don't need to look at the rest layer
                        // by coordinate, we already found exact match.
                        if (config?.SplitSheathingByThisLayer ?? false)
                        {
                            return ToSplitByFrame(frameHost, closets, true);
                        }
                    }

                    var isCoreLayer = false;
                    var isStructCore = false;

                    var indexOfCoreLayer = 0;
                    for (int index = 0; index < allLayers.Count; index++)
                    {
                        var compoundStructureLayerInfo = allLayers[index];
                        if (!isCoreLayer)
                        {
                            isCoreLayer = compoundStructureLayerInfo.IsInCoreBoundary;
                        }
                        if (!isStructCore)
                        {
                            isStructCore = compoundStructureLayerInfo.IsStructuralMaterialIndexInCoreBoundary;
                        }
                        if (LayerComparer.IsEqual(doc, compoundStructureLayerInfo, partLayer))
                        {
                            indexOfCoreLayer = index;
                            break;
                        }

                    }

                    var isCore = isCoreLayer;

                    // Spcecifical case when only cladding layer determine core layers list if structural material are defoned 
                    // in core and not those where solid or substrate layers. 

                    if (isCoreLayer && !isStructCore)
                    {
                        for (int index = indexOfCoreLayer + 1; index < allLayers.Count; index++)
                        {
                            var compoundStructureLayerInfo = allLayers[index];
                            if (!compoundStructureLayerInfo.IsInCoreBoundary)
                            {
                                break;
                            }
                            if (compoundStructureLayerInfo.IsStructuralMaterialIndexInCoreBoundary)
                            {
                                indexOfCoreLayer = index + 1;
                                break;
                            }
                        }
                    }

                    if (isCore)
                    {
                        for (var index = indexOfCoreLayer - 1; index >= 0; index--)
                        {
                            var pretenderLayer = allLayers[index];
                            closets = framesInHost.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if (closets.Any())
                            {

                                var config = hostHostObjectTypeAttributes.FindInConfig(frameHost.Document, pretenderLayer);
                                // Frames are found on this layer but are skipped unless it is
                                // configured to split sheathing, so the search goes on outward.
                                if (config != null && config.SplitSheathingByThisLayer)
                                {
                                    return ToSplitByFrame(frameHost, closets);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (var index = indexOfCoreLayer + 1; index < allLayers.Count; index++)
                        {
                            var pretenderLayer = allLayers[index];
                            closets = framesInHost.FindAll(x => LayerComparer.IsEqual(doc, x.LayerInfo.MainLayer, pretenderLayer));
                            if (closets.Any())
                            {
                                var config = hostHostObjectTypeAttributes.FindInConfig(frameHost.Document, pretenderLayer);
                                if (config != null && config.SplitSheathingByThisLayer)
                                {
                                    return ToSplitByFrame(frameHost, closets);
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Wraps each frame in a SplitByFrame, passing on whether it shares the part's layer. A
        /// null host, a null list, an empty list or a failure gives an empty list.
        /// </summary>
        private static List<SplitByFrame> ToSplitByFrame(FramingHost frameHost, List<TotalFrame> closet, bool frameIsInSameLayerAsParts = false)
        {
            try
            {
                if (frameHost != null && closet != null)
                {
                    if (closet.Any())
                    {
                        return (from x in closet select new SplitByFrame(frameHost, x, frameIsInSameLayerAsParts)).ToList();
                    }
                }
            }
            catch { }
            return new List<SplitByFrame>();
        }

        /// <summary>
        /// Finds the side cut-out loops at the profile's first left and first right side curves.
        /// Loops holding a null curve are dropped, as are loops already found or equal to a door
        /// virtual loop (same count, every curve matched in either direction). A null profile gives
        /// an empty list.
        /// </summary>
        private static List<List<Curve>> GetSideOpeningLoops(ProfileCurveModel profile, XYZ topDir)
        {
            var sideCutOutLoops = new List<List<Curve>>();
            if (profile == null)
            {
                return sideCutOutLoops;
            }
            // The analyzer works on the outline rebuilt as one contiguous chain.
            var testCut = CurveUtils.GetContiguosCurves(profile.GetAllCurvesInContiniousManerLikeInCurveArray());
            var sideCutOutAnalyzer = new SideCutOutAnalyzer();
            var doorVirtualCuts = ProfileCurveUtils.CalculateDoorVirtualClosedLoops(profile, topDir, true);
            // Only the first curve of each side is used as the start of a cut-out search.
            foreach (var curve in new[] { profile.LeftSideCurves.FirstOrDefault(), profile.RightSideCurves.FirstOrDefault() })
            {
                if (curve != null)
                {
                    var loops = sideCutOutAnalyzer.CalculateSideCutOutLoops(testCut, curve, topDir);
                    foreach (var loop in loops)
                    {
                        if (!loop.Any(c => c == null))
                        {
                            if (sideCutOutLoops.Concat(doorVirtualCuts).Any(existing =>
                                existing.Count == loop.Count && loop.All(c =>
                                    existing.Any(e => c.AreEqualInAnyDirection(e)))))
                            {
                                continue;
                            }

                            sideCutOutLoops.Add(loop);
                        }
                    }
                }
            }


            return sideCutOutLoops;
        }

        /// <summary>
        /// Needs CurrentSplittingLayer and the closest frame to that layer in FramesInHost. With a
        /// frame, it matches each frame opening to an inner, side or door loop and offsets the
        /// faces along that loop. Without a frame, it offsets loops with no opening data, using the
        /// layer settings for the Opening type only. Returns the frame, or null when there is none
        /// or on failure.
        /// </summary>
        private TotalFrame SetFrameOpeningOffsets(Part sheetingPart, ProfileCurveModel partProfileModel,
            List<Face> partFaces, PlanarFace partFrontFace, XYZ leftDir, XYZ topDir,
            Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> layerOffsets)
        {
            try
            {
                // With no current layer nothing is offset and null is returned.
                if (CurrentSplittingLayer != null)
                {
                    var basedCurveLayer = CurrentSplittingLayer.Layer;
                    var closestFrame = FindClosestFarmeToLayer(Doc, AllLayers, FramesInHost, basedCurveLayer);
                    if (closestFrame != null)
                    {
                        var allOpenings = closestFrame.FrameOpenings;

                        // The first candidate list holds the front face's inner loops plus the
                        // side cut-out loops; door virtual loops go in a separate list that is
                        // tried next.
                        var planarCurveLoops = partFrontFace.CalculateInnerLoopsFromFace();
                        planarCurveLoops.AddRange(GetSideOpeningLoops(partProfileModel, topDir));


                        var planarCurvesClosedLoopAndIsAlreadyAssigned = planarCurveLoops.Select(x => new ClosedLoopAndIsAlreadyAssigned()
                        {
                            ClosedLoop = x
                        }).ToList();
                        var planarPartPlane = partFrontFace.GetPlane();


                        //Vertical
                        var planarVerticalLoopsClosedLoopAndIsAlreadyAssigned = ProfileCurveUtils.CalculateDoorVirtualClosedLoops
                            (partProfileModel, topDir, true).Select(x => new ClosedLoopAndIsAlreadyAssigned()
                        {
                            ClosedLoop = x
                        }).ToList();
                        
                        foreach (var fOpening in allOpenings)
                        {
                            // Openings are ordered by the name of their category, descending, so
                            // one category is matched to loops before another.
                            var openings = fOpening.GetSingleFrameOpenings(true);

                            openings = openings.Count > 0 ? openings.OrderByDescending(x => x.OpeningInfo.CategoryOfOpening.ToString()).ToList() : openings;

                            foreach (var frameOpening in openings)
                            {
                                // Each opening tries inner and side loops first, then door loops,
                                // then door loops again with the full opening list. That last call
                                // also accepts a loop crossed by a vertical line through the
                                // opening's location. The flag on each loop stops a second opening
                                // from taking it.
                                if (!OffsetOpeningByLoop(sheetingPart, partFaces, leftDir,
                                    topDir, planarCurvesClosedLoopAndIsAlreadyAssigned, planarPartPlane,
                                    Tolerance, frameOpening, layerOffsets))
                                {
                                    if (!OffsetOpeningByLoop(sheetingPart, partFaces, leftDir,
                                        topDir, planarVerticalLoopsClosedLoopAndIsAlreadyAssigned, planarPartPlane,
                                        Tolerance, frameOpening, layerOffsets))
                                    {

                                        OffsetOpeningByLoop(sheetingPart, partFaces, leftDir,
                                            topDir, planarVerticalLoopsClosedLoopAndIsAlreadyAssigned, planarPartPlane,
                                            Tolerance, frameOpening, layerOffsets, openings);

                                    }
                                }
                            }
                        }

                        return closestFrame;
                    }
                    else
                    {
                        // Without a frame the opening is null, and a null opening matches every
                        // loop, so one call offsets all unassigned loops of a list.
                        var planarCurveLoops = partFrontFace.CalculateInnerLoopsFromFace();

                        var planarVerticalLoopsClosedLoopAndIsAlreadyAssigned = planarCurveLoops.Select(x => new ClosedLoopAndIsAlreadyAssigned()
                        {
                            ClosedLoop = x
                        }).ToList();

                        var planarPartPlane = partFrontFace.GetPlane();
                        // Door loops are tried only when no inner loop existed to offset. Side
                        // loops are always offset afterwards.
                        if (!OffsetOpeningByLoop(sheetingPart, partFaces, leftDir,
                            topDir, planarVerticalLoopsClosedLoopAndIsAlreadyAssigned, planarPartPlane,
                            Tolerance, null, layerOffsets))
                        {
                            var planarVerticalLoopsClosedLoopAndIsAlreadyAssigned2 = ProfileCurveUtils.CalculateDoorVirtualClosedLoops
                                (partProfileModel, topDir, true).Select(x => new ClosedLoopAndIsAlreadyAssigned()
                                {
                                    ClosedLoop = x
                                }).ToList();
                            OffsetOpeningByLoop(sheetingPart, partFaces, leftDir,
                                topDir, planarVerticalLoopsClosedLoopAndIsAlreadyAssigned2, planarPartPlane,
                                Tolerance, null, layerOffsets);
                        }
                        {
                            var planarVerticalLoopsClosedLoopAndIsAlreadyAssigned2 = GetSideOpeningLoops(partProfileModel, topDir).Select(x => new ClosedLoopAndIsAlreadyAssigned()
                            {
                                ClosedLoop = x
                            }).ToList();
                            OffsetOpeningByLoop(sheetingPart, partFaces, leftDir,
                                topDir, planarVerticalLoopsClosedLoopAndIsAlreadyAssigned2,
                                planarPartPlane,
                                Tolerance, null, layerOffsets);
                        }
                    }
                }
            }
            catch { }

            return null;
        }



        /// <summary>
        /// Rebuilds OpeningProfileSplitCurves from the part's inner loops, the side-loop curves
        /// that lie on the outline, and the door virtual loops. A loop contributes only when an
        /// opening of the given frame belongs to it, so with no frame nothing is added and
        /// DividePart does not split. Vertical curves of openings that require a vertical split are
        /// replaced by lines across the part's full height.
        /// </summary>
        private void AddOpeningLoopsAsSplitLines(ProfileCurveModel partProfileModel, PlanarFace partFrontFace,
            TotalFrame closestFrameToSplitBy, Plane partPlane,
            double tolerance,
            XYZ starToEndDirection,
            Part sheetingPart,
            Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> layerSettingsForOpenings)
        {
            // tbp stays null when the extreme points cannot be found. In that case vertical curves
            // are added unchanged.
            TwoBoundingPlanes tbp = null;
            try
            {
                var bottomDirection = _frameV.BottomToTop;

                ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(sheetingPart, bottomDirection,
                     FrameHost.Fv.Normal,
                     bottomDirection,
                     out var cornerPStart,
                     out var cornerPEnd);

                // The two planes are perpendicular to bottom-to-top and pass through the part's
                // lowest and highest points, so GetLineBetweenBounds spans the whole height.
                tbp = new TwoBoundingPlanes()
                {
                    Plane1 = PlaneUtils.NewPlane(bottomDirection, cornerPStart),
                    Plane2 = PlaneUtils.NewPlane(bottomDirection, cornerPEnd),
                    Plane1IsBottomOfOriginal = true,
                    Plane2IsTopOfOriginal = true
                };
            }
            catch
            {
            }

            // Replaced here on every call, so the curves never carry over from an earlier part.
            OpeningProfileSplitCurves = new List<SplittingCurve>();
            var planarCurveLoops = partFrontFace.CalculateInnerLoopsFromFace();

            var outline = partProfileModel.GetAllCurvesInContiniousManerLikeInCurveArray();


            // Only the curves of a side loop that coincide with the outline are kept, so a side
            // loop contributes just its edges on the part's boundary.
            foreach (var loop in GetSideOpeningLoops(partProfileModel, _frameV.BottomToTop))
            {
                planarCurveLoops.Add(loop.Where(c => outline.Any(edge => c.AreEqualInAnyDirection(edge))).ToList());
            }
            var openings = closestFrameToSplitBy?.GetSingleFrameOpenings();
            foreach (var loop in planarCurveLoops)
            {
                // An opening belongs to a loop when its projected location lies within the
                // tolerance of one of the loop's curves.
                var fopening = openings != null ? openings.FirstOrDefault(x => IsOpeningBelongingToClosedLoop(x, partPlane, loop, tolerance)) : null;
                if (fopening != null)
                {
                    var category = SheathingAdditionalOpeningOffset.MapCategoryToSheathingOpeningType(fopening.OpeningInfo.CategoryOfOpening);
                    var layerOffsetSettings =
                        GetOpeningSettings(category, layerSettingsForOpenings, fopening.OpeningInfo.Width, fopening.OpeningInfo.OpeningUID);

                    // The loop is added as it is when no settings exist for the opening's type and
                    // width, when no vertical split is required, or when no left or right offset
                    // is set.
                    if (layerOffsetSettings == null || !SplitVerticallyNearOpeningTypeExtensions.IsSplitRequired(layerOffsetSettings.VerticalSplitType) ||
                        !layerOffsetSettings.HasLeftRightOffset())
                    {
                        loop.ForEach(loopCurve =>
                        {
                            OpeningProfileSplitCurves.Add(new SplittingCurve(loopCurve, "Loop"));
                        });
                        continue;
                    }

                    foreach (var loopCurve in loop)
                    {
                        // Curves perpendicular to start-to-end are the vertical sides. Each is
                        // swapped for a full-height line through its start point.
                        if (loopCurve.GetVectorOfCurve().IsVectorsPerpendicular(starToEndDirection)
                            && tbp != null)
                        {
                            var vertexP = loopCurve.GetEndPoint(0);
                            var bound = tbp.GetLineBetweenBounds(vertexP);
                            OpeningProfileSplitCurves.Add(new SplittingCurve(bound, "Loop"));
                        }
                        else
                        {
                            OpeningProfileSplitCurves.Add(new SplittingCurve(loopCurve, "Loop"));
                        }
                    }

                    continue;
                }
            }

            // Door virtual loops are measured with the frame's own bottom-to-top, which is null
            // when no frame was given.
            foreach (var loop in ProfileCurveUtils.CalculateDoorVirtualClosedLoops
                (partProfileModel, closestFrameToSplitBy?.CommonWallFrameInfo.FrameV.BottomToTop, true))
            {
                var fopening = openings != null ? openings.FirstOrDefault(x => IsOpeningBelongingToClosedLoop(x, partPlane, loop, tolerance)) : null;
                if (fopening != null)
                {
                    var category = SheathingAdditionalOpeningOffset.MapCategoryToSheathingOpeningType(fopening.OpeningInfo.CategoryOfOpening);
                    var offsetSettings =
                        GetOpeningSettings(category, layerSettingsForOpenings, fopening.OpeningInfo.Width, fopening.OpeningInfo.OpeningUID);

                    if (offsetSettings == null || !SplitVerticallyNearOpeningTypeExtensions.IsSplitRequired(offsetSettings.VerticalSplitType) 
                        || !offsetSettings.HasLeftRightOffset())
                    {
                        loop.ForEach(loopCurve =>
                        {
                            OpeningProfileSplitCurves.Add(new SplittingCurve(loopCurve, "Loop"));
                        });
                        continue;
                    }

                    foreach (var loopCurve in loop)
                    {
                        if (loopCurve.GetVectorOfCurve().IsVectorsPerpendicular(starToEndDirection)
                            && tbp != null)
                        {
                            var vertexP = loopCurve.GetEndPoint(0);
                            var bound = tbp.GetLineBetweenBounds(vertexP);
                            OpeningProfileSplitCurves.Add(new SplittingCurve(bound, "Loop"));
                        }
                        else
                        {
                            OpeningProfileSplitCurves.Add(new SplittingCurve(loopCurve, "Loop"));
                        }
                    }

                    continue;
                }
            }
        }

        /// <summary>
        /// A null opening always belongs. Otherwise the opening's location is projected onto the
        /// part plane, and it belongs when a loop curve passes within the tolerance. When
        /// allOpenings and topDir are given, an unbounded vertical line through the location that
        /// meets any loop curve also counts, which catches loops above or below the location point.
        /// </summary>
        private static bool IsOpeningBelongingToClosedLoop(FrameOpening fOpening, Plane partPlane, List<Curve> loop,
            double tolerance, XYZ topDir = null, List<FrameOpening> allOpenings = null)
        {
            if (fOpening != null)
            {
                var lcP = fOpening.OpeningInfo.LocationPoint.GetXYZ();
                lcP = ProjectionUtils.PointProjectionOnPlane(partPlane, lcP);
                var isOpeningInSideCut = loop.Any(x => x.GetPointProjected(lcP).GetDistance(lcP) <= tolerance);

                if (!isOpeningInSideCut && allOpenings != null && topDir != null)
                {
                    var testLine = LineUtils.NewLineUnbound(lcP, topDir);
                    if (loop.Any(c => IntersectionUtils.IsCurvesIntersectingInAnyWay(testLine, c, false)))
                        return true;
                }

                return isOpeningInSideCut;
            }

            return true;
        }

        /// <summary>
        /// Offsets the faces around each unassigned loop the opening belongs to, marks that loop as
        /// taken and reports whether any loop matched. A face is sorted by the loop's profile
        /// sides: its top faces point down, bottom faces point up, left faces point along leftDir
        /// and right faces against it. Each side takes the negated frame opening offset minus the
        /// layer's offset.
        /// </summary>
        private bool OffsetOpeningByLoop(Part sheetingPart, List<Face> partFaces, XYZ leftDir,
            XYZ topDir, List<ClosedLoopAndIsAlreadyAssigned> closedLoops, Plane partPlane,
            double tolerance, FrameOpening frameOpening, 
            Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> layerOffsets,
            List<FrameOpening> allOpenings = null)
        {
            var isOpeningBelongValidlyCovers = false;
            foreach (var loop in closedLoops)
            {
                if (!loop.IsOpeningAlreadyAssignedToLoop &&
                    IsOpeningBelongingToClosedLoop(frameOpening, partPlane, loop.ClosedLoop, tolerance, topDir, allOpenings))
                {
                    loop.IsOpeningAlreadyAssignedToLoop = true;
                    isOpeningBelongValidlyCovers = true;

                    // The loop's own profile gives its top, bottom, left and right curves, which
                    // are used to sort the part's faces.
                    var profileCurve =
                        BaseProfileManager.GetProfileCurveModel(loop.ClosedLoop.ConvertToArray(), leftDir,
                            topDir);
                    foreach (var face in partFaces)
                    {
                        if (sheetingPart.CanOffsetFace(face))
                        {
                            if (face is PlanarFace pf)
                            {
                                if (IsAnyCurveEqualToFaceEdge(loop.ClosedLoop, pf))
                                {
                                    var isTopFace = IsFaceEdgeOnAnyCurveAndNormalValidToDirection(pf, profileCurve.TopCurves, topDir.Negate());
                                    var isBottom = IsFaceEdgeOnAnyCurveAndNormalValidToDirection(pf, profileCurve.BottomCurves, topDir);
                                    var isLeft = IsFaceEdgeOnAnyCurveAndNormalValidToDirection(pf, profileCurve.LeftSideCurves, leftDir);
                                    var isRight = IsFaceEdgeOnAnyCurveAndNormalValidToDirection(pf, profileCurve.RightSideCurves, leftDir.Negate());

                                    var topOffset = 0d;
                                    var bottomOffset = 0d;
                                    var leftOffset = 0d;
                                    var rightOffset = 0d;
                                    var category = SheathingOpeningType.Opening;
                                    if (frameOpening != null)
                                    {
                                        // Frame opening offsets are negated. Example: a top offset
                                        // of 0.02 and a layer TopOffset of 0.03 end as -0.05 on
                                        // the top face. Without an opening all four start at 0 and
                                        // the type is Opening.
                                        topOffset = -frameOpening.GetTopOffset(false);
                                        bottomOffset = -frameOpening.GetBottomOffset(false);
                                        leftOffset = -frameOpening.OpeningInfo.OffsetInfo.LeftOffset;
                                        rightOffset = -frameOpening.OpeningInfo.OffsetInfo.RightOffset;
                                        category = SheathingAdditionalOpeningOffset.MapCategoryToSheathingOpeningType(frameOpening.OpeningInfo
                                            .CategoryOfOpening);
                                    }

                                    if (layerOffsets != null)
                                    {
                                        // Settings are chosen by the opening's width, or, without
                                        // an opening, by the loop's extent along leftDir.
                                        var width = frameOpening?.OpeningInfo.Width ?? profileCurve.GetDimensionInVector(leftDir);
                                        var layerOffset = GetOpeningSettings(category, layerOffsets, width, frameOpening?.OpeningInfo.OpeningUID);
                                        topOffset -= layerOffset?.TopOffset ?? 0;
                                        bottomOffset -= layerOffset?.BottomOffset ?? 0;
                                        leftOffset -= layerOffset?.LeftOffset ?? 0;
                                        rightOffset -= layerOffset?.RightOffset ?? 0;
                                    }

                                    if (isTopFace)
                                    {
                                        sheetingPart.SetFaceOffset(pf, topOffset);
                                    }

                                    if (isBottom)
                                    {
                                        sheetingPart.SetFaceOffset(pf, bottomOffset);
                                    }

                                    if (isLeft)
                                    {
                                        sheetingPart.SetFaceOffset(pf, leftOffset);
                                    }

                                    if (isRight)
                                    {
                                        sheetingPart.SetFaceOffset(pf, rightOffset);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // False tells SetFrameOpeningOffsets to try the next loop list for this opening.
            return isOpeningBelongValidlyCovers;
        }

        /// <summary>
        /// Returns the settings for the opening type that match the width, and records them for the
        /// opening id and current layer. It returns null when there are no settings, when the width
        /// is zero or when the type has no entry. CurrentSplittingLayer must be set when settings
        /// are found.
        /// </summary>
        protected virtual OpeningWidthSettings GetOpeningSettings(SheathingOpeningType sheathingOpeningType,
            Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> layerOffsets, double openingWidth, string openingUId)
        {
            if (layerOffsets == null || DoubleUtilities.IsZero(openingWidth))
            {
                return null;
            }

            if (!layerOffsets.TryGetValue(sheathingOpeningType, out var layer))
            {
                return null;
            }

            var settingsByWidth = layer.GetSettingsByWidth(openingWidth);
            OpeningsForPersistence.Add(openingUId, CurrentSplittingLayer.Layer.LayerIndex, settingsByWidth);
            return settingsByWidth;
        }

        /// <summary>
        /// Pairs a loop with a flag so that, within one loop list, each loop takes at most one
        /// opening.
        /// </summary>
        public class ClosedLoopAndIsAlreadyAssigned
        {
            public List<Curve> ClosedLoop;
            public bool IsOpeningAlreadyAssignedToLoop = false;
        }

        /// <summary>
        /// When no parameters are given, the first layer gets SheetingWallOrPart marks and later
        /// layers get Sheeting2, tagged with the Sheeting layer description. isCoreParts replaces
        /// them with MainFramePart parameters, and the Sheeting tag set above is not applied to
        /// those. Failures are swallowed.
        /// </summary>
        protected void SetPartMarkParameters(PartJoinInfo partJoinInfo, List<Part> allParts,
            StudMarkParameters markParameters, bool isCoreParts = false)
        {
            try
            {
                if (markParameters == null)
                {
                    if (partJoinInfo.IsFirst)
                    {
                        markParameters = _markConf.GetMarkParameters(StudType.SheetingWallOrPart);
                    }
                    else
                    {
                        markParameters = _markConf.GetMarkParameters(StudType.Sheeting2);
                    }

                    markParameters.FramingLayer = EnumHellper.GetDescription(FrameLayerType.Sheeting);

                    if (isCoreParts)
                    {
                        markParameters = _markConf.GetMarkParameters(StudType.MainFramePart);
                    }
                }


                // The host's mark read in InitData is passed with every part.
                UpdateAssembly.SetPartsMarkParameters(FrameHost, allParts, _wallMark,
                    markParameters, _markConf);
            }
            catch { }
        }

        /// <summary>
        /// Returns the classification list holding the part, checked in the order external,
        /// internal, non-sheathing, or a new empty list. GetPartJoinInfo takes it to decide
        /// IsFirst.
        /// </summary>
        protected List<LayerAndParts> GetLayersAndPartsOnSameSide(Part part)
        {
            if (ExternalSheathingLayersAndParts.Any(x => x.Parts.Any(p => p.Id == part.Id)))
            {
                return ExternalSheathingLayersAndParts;
            }
            if (InternalSheathingLayersAndParts.Any(x => x.Parts.Any(p => p.Id == part.Id)))
            {
                return InternalSheathingLayersAndParts;
            }

            if (NonSheathingLayersAndParts.Any(x => x.Parts.Any(p => p.Id == part.Id)))
            {
                return NonSheathingLayersAndParts;
            }

            return new List<LayerAndParts>();
        }

        /// <summary>
        /// Uses the current selection when it holds exactly one element. Several selected elements
        /// are cleared, and the user is asked to pick. The filter must admit only parts, because
        /// the selection is cast to Part.
        /// </summary>
        public static Part SelectPart(UIDocument uiDoc, ISelectionFilter selectionFilter, bool clearSelection = false, string selectMessage = null)
        {
            if (string.IsNullOrWhiteSpace(selectMessage))
            {
                selectMessage = "globalCaptionSelectPart";
            }
            Part selectedPart = null;
            if (clearSelection)
            {
                SelectionUtils.ClearSelection(uiDoc);
            }
            var selectedPartsUids = SelectionUtils.GetElementsFromSelection(uiDoc, selectionFilter).Cast<Part>().ToList();

            if (selectedPartsUids.Count > 1)
            {
                SelectionUtils.ClearSelection(uiDoc);
                selectedPartsUids.Clear();
            }

            // An empty key falls back to globalCaptionSelectPart. The key is localized before the
            // pick prompt, and a cancelled pick returns null.
            if (selectedPartsUids.Count == 0)
            {
                var p = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, selectionFilter, FramingLocalizationUtils.GetString(selectMessage, ""), true) as Part;
                if (p != null)
                {
                    selectedPart = p;
                }
            }
            else if (selectedPartsUids.Count == 1)
            {
                selectedPart = selectedPartsUids[0];
            }

            return selectedPart;
        }


        /// <summary>
        /// Picks the configuration to edit and shows it in the modification form with it placed
        /// first. When the form returns true, it writes the form's result back and returns it. It
        /// returns null when nothing is found, when the form does not return true or when a call
        /// fails.
        /// </summary>
        public static PartOrSheathingConfiguration PickConfigPanelingOrSheathing<T>(UIDocument uiDoc, HostObjectLayerConfigVM layerConfigVM,
            Part partToModify, PartLayerMetadata partLayerMetadata, Func<UIApplication, GenericRepository<T>, PartLayerMetadata, bool?> showConfigModificationForm) where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            try
            {
                
                // The source order is: the configuration kept on the part's most parent part, then
                // the repository entry matching the layer link's name or GUID, then the one
                // matching the applied split configuration, then the first in the repository.
                PartOrSheathingConfiguration lastAppliedConf = GetPersistedConfigurationOrPickAnyFromDisk(partToModify);
                var confRepository = PartOrSheathingConfigurationVmRepository<T>.GetRepository();
                if (lastAppliedConf == null)
                {
                    var suitableConfigTobeModified = (confRepository.Configurations.FirstOrDefault(x => x.Item.ConfigurationName ==
                        layerConfigVM.SheathingConfigurationName || x.Item.GUID == layerConfigVM.SheathingConfigurationGUID)?.Item);
                    if (suitableConfigTobeModified == null)
                    {
                        var appliedSplitInfo = new PartSplitInfoProvider().Provide(PartUtilities.GetPartsMostParentPart(partToModify));
                        if (appliedSplitInfo?.AppliedSplitConfiguration != null)
                        {
                            suitableConfigTobeModified =
                                (confRepository.Configurations.FirstOrDefault(x=> x.Item.ConfigurationName == appliedSplitInfo.AppliedSplitConfiguration.ConfigurationName || x.Item.GUID == appliedSplitInfo.AppliedSplitConfiguration.GUID)?.Item);
                        }
                    }
                    if (suitableConfigTobeModified == null)
                    {
                        suitableConfigTobeModified = confRepository.Configurations.FirstOrDefault()?.Item;
                    }

                    if (suitableConfigTobeModified != null)
                    {
                        
                        // Only the cast matching T succeeds, so one of the two configurations is
                        // null.
                        lastAppliedConf = new PartOrSheathingConfiguration(
                            suitableConfigTobeModified as SheathingConfigurationVM,
                            suitableConfigTobeModified as PartConfigurationVM, layerConfigVM.FramingLayerType);
                    }
                }

                if (lastAppliedConf != null)
                {
                    var modificationConfRepo =
                        new ModifySingePartOrSheathingConfigurationVmRepository<T>(lastAppliedConf);

                    // The working configuration replaces any repository entry of the same name and
                    // is inserted first, which makes it the form's default.
                    var newRepo = confRepository.Configurations.ToList();
                    var item = modificationConfRepo.GetDefaultConfig();
                    newRepo.RemoveAll(x => x.Item.ConfigurationName == item.Item.ConfigurationName);
                    newRepo.Insert(0, item);

                    modificationConfRepo.SetConfigurations = newRepo;

                    if (showConfigModificationForm(new UIApplication(uiDoc.Application.Application),
                        modificationConfRepo, partLayerMetadata) == true)
                    {
                        // Both casts read the same default item, so only the property matching its
                        // type is set and the other becomes null.
                        lastAppliedConf.PanelingConfiguration = modificationConfRepo
                            .GetDefaultConfig()
                            .Item as PartConfigurationVM;
                        lastAppliedConf.SheathingConfiguration = modificationConfRepo
                            .GetDefaultConfig()
                            .Item as SheathingConfigurationVM;
                        lastAppliedConf.UpdateDivisionProfileType();
                        return lastAppliedConf;
                    }
                }

            }
            catch { }

            return null;
        }

        /// <summary>
        /// Reads the split information kept on the most parent part and refills the data of each
        /// deserialized configuration it holds. It returns null when nothing was kept.
        /// </summary>
        private static PartOrSheathingConfiguration GetPersistedConfigurationOrPickAnyFromDisk(Part partToModify)
        {
            var lastAppliedConf = new PartSplitInfoProvider()
                .Provide(PartUtilities.GetPartsMostParentPart(partToModify))?.Configuration;
            if (lastAppliedConf?.SheathingConfiguration != null)
            {
                ModifySingePartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.OnDeserializedFillNeededData(lastAppliedConf.SheathingConfiguration);
            }

            if (lastAppliedConf?.PanelingConfiguration != null)
            {
                ModifySingePartOrSheathingConfigurationVmRepository<PartConfigurationVM>.OnDeserializedFillNeededData(lastAppliedConf.PanelingConfiguration);
            }

            return lastAppliedConf;
        }

        /// <summary>
        /// The base reads the lightweight link info for the host's type and never cancels.
        /// </summary>
        protected virtual HostObjectAttrbutesAndLayerInfo ReadLayersAndConfigs(
            WallAndFrames wallWithFrames, out bool canceled)
        {
            canceled = false;
            return HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(wallWithFrames.FrameHost.ParentHost.GetHostObjectType(), null);
        }


        /// <summary>
        /// Returns the first wall keyed in PartsOfWallsConnectedByTType whose bounding box contains
        /// the point. A null point or an empty dictionary returns null without any search.
        /// </summary>
        private Wall GetTConnectedWallForPart(XYZ partPoint)
        {
            if (partPoint == null)
            {
                return null;
            }

            Wall tConnectedWall = null;


            var wallIds = PartsOfWallsConnectedByTType.Select(x => x.Key).Select(x => x.Id).ToList();
            if (wallIds.Count > 0)
            {
                var pFilter = new BoundingBoxContainsPointFilter(partPoint);
                var wallCollector = new FilteredElementCollector(Doc, wallIds);
                tConnectedWall = wallCollector.WherePasses(pFilter).ToElements().OfType<Wall>().FirstOrDefault();
            }



            return tConnectedWall;
        }

       

        /// <summary>
        /// For horizontal normals, applyHorizontally keeps the offset. Otherwise the offset is
        /// handed to PointUtils with the face normal and normalFv, which is Normal × (faceNormal ×
        /// Normal), the face normal projected onto the plane perpendicular to the frame normal. For
        /// other normals, applyHorizontally hands it over with the normal's horizontal part (Z set
        /// to 0).
        /// </summary>
        private double ConvertOffset(XYZ faceNormal, bool applyHorizontally, double offset)
        {
            if (VectorUtils.IsHorizontal(faceNormal))
            {
                if (applyHorizontally)
                {
                    return offset;
                }
                var widthOfWallDireciton = faceNormal.CrossProduct(FrameHost.Fv.Normal).Normalize();
                var normalFv = FrameHost.Fv.Normal.CrossProduct(widthOfWallDireciton).Normalize();
                return PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVectorDestIsSmaller(offset, faceNormal,
                    normalFv);
            }

            if (applyHorizontally)
            {
                return PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(offset, faceNormal,
                    PointUtils.GetXYZWithZ(faceNormal, 0).Normalize());
            }
            return offset;
        }

        /// <summary>
        /// Divides the parts of the layers that this manager applies to, on the hosts the user selects or picks, by
        /// the configurations their layers are linked to (or that the user chooses for them). Cancelled where no
        /// host is picked.
        /// </summary>
        public Result PromptToApply(UIDocument uiDoc)
        {
            // Framed-wall checking is skipped, and an empty selection ends the command as
            // cancelled.
            var hosts = GetWallsAndFrames(uiDoc, skipFramedWallChecking: true,
                selectionMessage: FramingLocalizationUtils.GetString("globalCaptionSelectHosts", ""));
            if (hosts.Count == 0)
            {
                return Result.Cancelled;
            }
            foreach (var host in hosts)
            {
                // A cancel stops all remaining hosts, but hosts already processed keep their
                // changes. A host with no link info is skipped.
                SelectedFrameHostLayersConfig = ReadLayersAndConfigs(host, out var canceled);
                if (canceled)
                {
                    return Result.Cancelled;
                }
                if (SelectedFrameHostLayersConfig == null)
                {
                    continue;
                }
                FramesInHost = host.Frames;
                // Every part of the host is both split and bound, so each layer keeps all its
                // parts.
                var parts = host.FrameHost.DirectFrameHost.GetAllParts();
                InitData(parts, parts, host.FrameHost);
                // Only where a layer asks for a choice: the choice window is WPF's, loaded with the method.
                if (SelectedFrameHostLayersConfig.LayerInfo.Any(x => x.IsSheathingPanelingConfigVariable() && x.AllowToSplitParts.GetValueOrDefault()))
                {
                    PromptForConfigSelection();
                }
                // Runs after the optional prompt so that derived managers see the user's choices
                // in LayerIndexToConfigFromPrompt.
                ApplyToLayers();
                HideNonSheathingParts(parts);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Applies the configurations to the layers this manager divides.
        /// </summary>
        protected virtual void ApplyToLayers()
        {
        }

        /// <summary>
        /// Offsets the part's faces and divides it by the layout (its offsets as cut-offs, its openings' loops), keeps
        /// the configuration on it and writes its calculated size.
        /// </summary>
        protected void DividePart(Part part, PartOrSheathingConfiguration configuration, SheathingLayout layout, PartJoinInfo partJoinInfo,
            XYZ starToEndDirection, Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> openingSettings)
        {
            // Default connection settings are used at both ends, and marks are chosen from
            // partJoinInfo.IsFirst.
            var kept = SetPartOffsets(part, starToEndDirection, layout, new PartConnectionSettings(), new PartConnectionSettings(),
                partJoinInfo, openingSettings, null);
            // The curves were filled by this same SetPartOffsets call. Splitting acts on the part
            // it returned.
            if (OpeningProfileSplitCurves.Count > 0)
            {
                new SinglePartSplitter(FrameHost).Split(kept, OpeningProfileSplitCurves);
            }
            // The configuration and the calculated size are written to the part passed in, and
            // PickConfigPanelingOrSheathing later reads the configuration back from the most
            // parent part.
            new PartSplitInfoProvider().Persist(part, new PartSplitInfo { Configuration = configuration });
            new Dimensions.PartGabaritSetter().SetDimensions(part, FrameHost.Fv);
        }

        /// <summary>
        /// Changes the split settings of the part the user selects or picks (<paramref name="openings"/>: the
        /// settings of the door or window the user picks next) in the configuration window, and divides the part's
        /// layer part again by them. Cancelled where a pick is cancelled or the window is not closed with OK.
        /// </summary>
        public static Result PromptToModifyPartSplit(UIDocument uiDoc, bool openings) => PromptToModifyPartSplit(uiDoc, openings, PickConfiguration);

        /// <param name="pickConfiguration">The configuration window: the configuration that its OK accepts, else null.</param>
        public static Result PromptToModifyPartSplit(UIDocument uiDoc, bool openings,
            Func<UIDocument, HostObjectLayerConfigVM, Part, PartLayerMetadata, bool, PartOrSheathingConfiguration> pickConfiguration)
        {
            // The picked part may be a divided piece; its most parent part is the layer part that
            // gets redivided.
            var part = SelectPart(uiDoc, new PartSelectionFilter());
            if (part == null)
            {
                return Result.Cancelled;
            }
            var layerPart = PartUtilities.GetPartsMostParentPart(part);
            if (!(PartUtilities.GetPartsHost(layerPart) is HostObject hostObject))
            {
                return Result.Cancelled;
            }
            // The layer is found by binding the host's layers to the layer part alone; a part
            // bound to no layer leads to a null link and a cancel.
            var layer = HostObjectProfileUtilities.BindLayersWithParts(HostObjectProfileUtilities.GetAllLayers(hostObject), new List<Part> { layerPart }, null)
                .FirstOrDefault(x => x.Item2.Count > 0)?.Item1;
            var link = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(hostObject.GetHostObjectType(), null)?.FindInConfig(uiDoc.Document, layer);
            if (link == null)
            {
                return Result.Cancelled;
            }
            // Sheathing layer types get a SheathingManager and all others a PartManager, so the
            // matching OffsetPart override does the work.
            SheathingPartManagerBase manager = link.FramingLayerType.IsSheathing() ? new SheathingManager(uiDoc.Document) : new PartManager(uiDoc.Document);
            return manager.ModifyPartSplit(uiDoc, WallAndFrames.Get(hostObject), layerPart, openings, pickConfiguration);
        }

        /// <summary>
        /// Runs the InitData pipeline for the one layer part, asks pickConfiguration for a
        /// configuration, and redivides the part with it. It is cancelled when the config or layer
        /// is missing, an opening pick is cancelled, or no configuration comes back.
        /// </summary>
        private Result ModifyPartSplit(UIDocument uiDoc, WallAndFrames host, Part layerPart, bool openings,
            Func<UIDocument, HostObjectLayerConfigVM, Part, PartLayerMetadata, bool, PartOrSheathingConfiguration> pickConfiguration)
        {
            SelectedFrameHostLayersConfig = ReadLayersAndConfigs(host, out var canceled);
            if (canceled || SelectedFrameHostLayersConfig == null)
            {
                return Result.Cancelled;
            }
            FramesInHost = host.Frames;
            // Parts derived from the layer part are left out and the layer part is added back, so
            // binding sees the layer part and not its pieces.
            var parts = host.FrameHost.DirectFrameHost.GetAllParts().Where(x => PartUtilities.GetPartsMostParentPart(x).Id != layerPart.Id).ToList();
            parts.Add(layerPart);
            InitData(new List<Part> { layerPart }, parts, host.FrameHost);
            // The entry holding the layer part; without one there is nothing to redivide.
            CurrentSplittingLayer = SheathingLayersAndParts.Find(x => x.Parts.Any(p => p.Id == layerPart.Id));
            if (CurrentSplittingLayer == null)
            {
                return Result.Cancelled;
            }
            var layerConfig = SelectedFrameHostLayersConfig.FindInConfig(Doc, CurrentSplittingLayer.Layer);
            // The same-side list decides IsFirst, and the entry's IsInternalSheathing flag chooses
            // between highest and lowest index.
            var partJoinInfo = GetPartJoinInfo(FrameHost, GetLayersAndPartsOnSameSide(layerPart), CurrentSplittingLayer.IsInternalSheathing, CurrentSplittingLayer, layerPart);
            var metadata = new PartLayerMetadata(partJoinInfo);
            if (openings)
            {
                // Only doors and windows can be picked.
                var opening = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element,
                    new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_Doors, BuiltInCategory.OST_Windows }, false, null),
                    FramingLocalizationUtils.GetString("globalCaptionSelectOpening", ""));
                if (opening == null)
                {
                    return Result.Cancelled;
                }
                var points = opening.GetAllPointsInGeometry();
                // The opening's width is the extent of its geometry points along left-to-right, or
                // 0 when it has no points.
                metadata = new ModifyOpeningPartLayerMetadata(partJoinInfo, SheathingAdditionalOpeningOffset.MapCategoryToSheathingOpeningType(opening.Category.BuiltInCategory),
                    points.Count > 0 ? PointUtils.GetDimensionInVector(points, _frameV.LeftToRight) : 0);
            }
            var configuration = pickConfiguration(uiDoc, layerConfig, layerPart, metadata, openings);
            if (configuration == null)
            {
                return Result.Cancelled;
            }
            // The layer part is reset before OffsetPart divides it again with the new
            // configuration.
            new PartResetManager().ResetParts(new List<Part> { layerPart });
            OffsetPart(layerPart, configuration, partJoinInfo, _starToEndDirection);
            return Result.Succeeded;
        }

        /// <summary>
        /// The configuration as the modification window leaves it (its own method: the window is WPF's).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static PartOrSheathingConfiguration PickConfiguration(UIDocument uiDoc, HostObjectLayerConfigVM layerConfig, Part part, PartLayerMetadata metadata, bool openings)
        {
            // Sheathing layer types edit SheathingConfigurationVM entries and others
            // PartConfigurationVM. openings chooses the openings form over the general one.
            return layerConfig.FramingLayerType.IsSheathing()
                ? PickConfigPanelingOrSheathing<SheathingConfigurationVM>(uiDoc, layerConfig, part, metadata, openings
                    ? TMainWindow2PartOrSheathingConfigurationShower.ShowFormForOpeningsModification<SheathingConfigurationVM>
                    : TMainWindow2PartOrSheathingConfigurationShower.ShowFormForModification<SheathingConfigurationVM>)
                : PickConfigPanelingOrSheathing<PartConfigurationVM>(uiDoc, layerConfig, part, metadata, openings
                    ? TMainWindow2PartOrSheathingConfigurationShower.ShowFormForOpeningsModification<PartConfigurationVM>
                    : TMainWindow2PartOrSheathingConfigurationShower.ShowFormForModification<PartConfigurationVM>);
        }
    }
}
