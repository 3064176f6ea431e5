/*
 * Builds the navigation tree of a configuration window for part settings or sheathing settings,
 * and binds each node and tab to one slice of the configuration view model. The constructor wraps
 * the document's wall types into _wallTypes and then calls InitTabs. InitTabs picks one of three
 * builders from the view model's runtime type and the split-part-tool flag. The builders append
 * TreeViewNodeProvider nodes to the inherited TreeNodes, and all but the split-tool builder
 * subscribe to VisibilityChanged to show or hide nodes and tabs. SettingsChanged reruns
 * RefreshTabImages on every tab whenever the configuration reports a change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Ac.Mui;
using Ac.Revit.Framing4D.UI.ViewModels;
using GarveDex.CollectionExtensions;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GarveDex.ElementUtils;
using GarveDex.Repository.Configuration;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration.Split_Part_Tool;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Shared;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.V;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// Generic over the configuration type so the base window can load and persist it. The
    /// constraints require a reference type with a parameterless constructor that implements both
    /// configuration interfaces. InitTabs adds nodes only when the instance is a
    /// PartConfigurationVM or a SheathingConfigurationVM, or derives from one. Any other
    /// configuration leaves TreeNodes empty.
    /// </summary>
    public class PartOrSheathingConfigurationTreeWindowVM<T> : TreeWindowVM where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
    {
        /// <summary>
        /// Wall types of the document, wrapped once at construction. The part and sheathing
        /// builders hand this list to InitViewModel calls, while the split-part builder passes a
        /// new empty list instead.
        /// </summary>
        private readonly List<HostObjAttributesInfoExtended> _wallTypes;
        /// <summary>
        /// A null configuration is allowed. The PropertyChanged subscription is skipped, no
        /// InitTabs case matches so no nodes are added, and SettingsChanged finds nothing to
        /// refresh. The same instance goes to the base class and to EffectiveConfigurationVm.
        /// </summary>
        public PartOrSheathingConfigurationTreeWindowVM(Document doc, T effectiveConfigurationVm = null) : base(effectiveConfigurationVm)
        {
            // Set before InitTabs runs, because InitTabs switches on this property and
            // SettingsChanged passes it to each tab.
            EffectiveConfigurationVm = effectiveConfigurationVm;

            // Only configurations that raise PropertyChanged get live image refreshes; for any
            // other, the images are refreshed just once, at the end of InitTabs. The subscription
            // is made before InitTabs, so a change raised while the builders run already reaches
            // SettingsChanged and finds only the nodes built so far.
            if (EffectiveConfigurationVm is INotifyPropertyChanged)
            {
                ((INotifyPropertyChanged) EffectiveConfigurationVm).PropertyChanged += SettingsChanged;
            }

            // Requests the element types of class WallType from the document; this same list is
            // used even when the global host type is a floor or roof frame.
            var wallTypes = doc.GetElementTypesOfClass(typeof(WallType));

            // WallType derives from HostObjAttributes in the Revit API, so for wall types the
            // direct cast succeeds and the as-cast yields the same WallType. ToList creates the
            // wrappers once, so every builder gets the same instances.
            _wallTypes = wallTypes.Select(x => new HostObjAttributesInfoExtended((HostObjAttributes)x as WallType)).ToList();

            // Must run last, because the builders read _wallTypes and EffectiveConfigurationVm,
            // and both are assigned above.
            InitTabs();
        }

        /// <summary>
        /// The configuration edited by the window. It is get-only, so every node and tab built in
        /// InitTabs stays bound to this one instance.
        /// </summary>
        public T EffectiveConfigurationVm { get; }

        /// <summary>
        /// Folder URI for tree-node images of the part configuration, chosen from two global flags:
        /// host type (wall versus floor or roof) and steel versus wood. For example, a roof frame
        /// in a steel tool gives the ImagesFloorMetal folder, and a wall frame in wood gives the
        /// plain Images folder. The value is computed on each access, so each node gets the folder
        /// that matches the global state when the node is built.
        /// </summary>
        private static string TreeImagesBasePathPartConf
        {
            get
            {
                // Every host type other than OnlyWallInTab takes this branch, so floor and roof
                // frames share one pair of image folders.
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.OnlyWallInTab)
                { //Floor or roof tool
                    // Steel floor or roof images come from ImagesFloorMetal, and wood ones from
                    // ImagesFloorWood.
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        return "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                               @"\Forms\PartConfiguration\Resources\NonSheathingParts\ImagesFloorMetal\Tree\";
                    }
                    return "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                           @"\Forms\PartConfiguration\Resources\NonSheathingParts\ImagesFloorWood\Tree\";
                }

                // For the wall tool, steel uses the ImagesM folder and wood uses the plain Images
                // folder.
                if (GLOBAL_STATE.IsSteelTool())
                {
                    return "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                           @"\Forms\PartConfiguration\Resources\NonSheathingParts\ImagesM\Tree\";
                }
                return "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                       @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tree\";
            }
        }

        /// <summary>
        /// Same four-way choice as TreeImagesBasePathPartConf, but it points at the sheathing image
        /// folders, which lack the NonSheathingParts segment. Only the sheathing builder reads it.
        /// </summary>
        private static string TreeImagesBasePathSheathingConf
        {
            get
            {
                // Floor and roof frames land here as well; only OnlyWallInTab reaches the wall
                // folders below.
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.OnlyWallInTab)
                {
                    // Floor or roof tool
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        return "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                               @"\Forms\PartConfiguration\Resources\ImagesFloorMetal\Tree\";
                    }
                    return "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                           @"\Forms\PartConfiguration\Resources\ImagesFloorWood\Tree\";
                }

                if (GLOBAL_STATE.IsSteelTool())
                {
                    return "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                           @"\Forms\PartConfiguration\Resources\ImagesM\Tree\";
                }
                return "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                       @"\Forms\PartConfiguration\Resources\Images\Tree\";
            }
        }

        /// <summary>
        /// Decides whether the connection-related nodes start visible, dispatches to the builder
        /// that matches the configuration, and finally forces one image refresh. The flag it passes
        /// on is true only when the split part tool is off and, for floor or roof frames,
        /// OPEN_ALL_TREE is also set.
        /// </summary>
        private void InitTabs()
        {
            // Starts from the split-tool state, so inside the split part tool the flag is false
            // from the outset.
            var areOpenTreeTabs = !SplitPartsConfigurationRepository.IsSplitPartTool;

            // Wraps the whole build. An exception in any builder stops it and leaves TreeNodes
            // with only the nodes added so far, while the constructor still completes.
            try
            {
                // Wall frames ignore OPEN_ALL_TREE; a floor or roof frame also needs it set.
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.OnlyWallInTab)
                {
                    // Example: a floor frame with the split tool off and OPEN_ALL_TREE false gives
                    // false, while a wall frame with the split tool off gives true whatever the
                    // setting.
                    if (!GLOBAL_SETTINGS.OPEN_ALL_TREE)
                    {
                        areOpenTreeTabs = false;
                    }
                }

                // Type pattern matching on the runtime type of the configuration. There is no
                // default case, so a null or unrelated configuration builds nothing and falls
                // through to the refresh.
                switch (EffectiveConfigurationVm)
                {
                    // Matches PartConfigurationVM or any subclass. The split-part flag then picks
                    // the reduced or the full part tree.
                    case PartConfigurationVM partConfigurationVm:
                        // The split part tool gets a tree of only layout, division profile and
                        // opening nodes.
                        if (SplitPartsConfigurationRepository.IsSplitPartTool)
                        {
                            InitTabsPartConfigurationSplitTool(partConfigurationVm, areOpenTreeTabs);
                        }
                        else
                        {
                            InitTabsPartConfiguration(partConfigurationVm, areOpenTreeTabs);
                        }
                        break;

                    case SheathingConfigurationVM sheathingVm:
                        // The sheathing tree holds separate inner and outer sheathing tabs in most
                        // nodes.
                        InitTabsSheathingConfiguration(sheathingVm, areOpenTreeTabs);
                        break;
                }
                // Called directly so that tab images match the current settings before any
                // property change. The handler does not read its arguments, so passing nulls is
                // fine.
                SettingsChanged(null, null);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Builds ten nodes in fixed order: dimensions, layout, division profile, mark, opening, L,
        /// V, end connection, T connection and CNC nailing. Each node holds one or two
        /// image-swapping tabs bound to a slice of the part configuration. The flag sets the
        /// starting visibility of the L, V and T nodes and the start/end tab. After that, a
        /// VisibilityChanged handler controls visibility for every node except nailing.
        /// </summary>
        private void InitTabsPartConfiguration(PartConfigurationVM partConfigurationVm, bool isVisibleTreeOrTab)
        {
            // Prepares the part view model with the document's wall types before any of its
            // settings objects are bound to tabs below.
            partConfigurationVm.InitViewModel(_wallTypes);

            // Prefix for wood image file names; wall frames keep it empty. Example: a roof frame
            // in wood asks for "roof paneling layout.png", and a wall frame asks for "paneling
            // layout.png". Steel tools use fixed file names and ignore the prefix.
            var jointPartStringextension = "";
            if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame)
            {
                jointPartStringextension = "floor ";
            }
            else if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.RoofFrame)
            {
                jointPartStringextension = "roof ";
            }

            //----------------------------------- Sheathing dimensions tab -------------------------------
            var dimensionsTabProvider = new GenericMouseMoveChangeImageTabProviderBase("SheathingDimensionsTree_Tab1",
                Localization.GetString("globalCaptionPartDimensions"),
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\SheatingDimensions\",
                @"SheathingDimensionsTree_Tab1")
            {
                Data = partConfigurationVm.SheatingDimensionSettings,
                TelemetryName = "Pa_DimsT"
            };

            // The node caption uses the same localization key as the tab caption, so both show the
            // same text.
            string dimensionsNodeName = Localization.GetString("globalCaptionPartDimensions");
            var dimensionsTabProviderList = new ObservableCollectionEx<ITreeViewTabProvider>();
            dimensionsTabProviderList.Add(dimensionsTabProvider);

            // Both the node and its only tab are bound to SheatingDimensionSettings. Steel tools
            // get the fixed SheathingDimensionsTree.png, and wood tools get the prefixed paneling
            // dimensions image.
            var dimensionsNode = new TreeViewNodeProvider(dimensionsNodeName, dimensionsTabProviderList,
                "SheatingDimensions")
            {
                ImageResourceName =
                    TreeImagesBasePathPartConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"SheathingDimensionsTree.png"
                        : jointPartStringextension + @"paneling dimensions.png"),
                Data = partConfigurationVm.SheatingDimensionSettings,
                TelemetryName = "Pa_DimsM"
            };
            // Added first, so it is the top entry of TreeNodes and the first node SettingsChanged
            // walks.
            TreeNodes.Add(dimensionsNode);
            //-------------------------------------------------------------------------------

            //----------------------------------- Sheathing layout tab ----------------------
            var layoutTabName = "SheathingLayoutTabSingleLayer";
            // Caption shared by the layout tab and node. The branch below replaces it, and the tab
            // name, for the split part tool.
            var layoutNodeName = FramingLocalizationUtils.GetString("globalCaptionPartLayout");
            // if is split part tool then change layout settings to main settings (read only)
            if (SplitPartsConfigurationRepository.IsSplitPartTool)
            {
                layoutTabName = "SheathingLayoutTabSingleLayerSplitPartTool";
                layoutNodeName = FramingLocalizationUtils.GetString("globalCaptionPartLayoutSplitPartTool");
                // The split-tool caption is also written into the layout settings object, which
                // the division profile and nailing nodes use as their Data too.
                partConfigurationVm.SheatingLayoutSettings.DisplayName = layoutNodeName;
            }

            // When the branch above ran, the tab name and caption are the split-tool ones; the
            // image folder and image name are the same either way.
            var layoutTabProvider = new GenericMouseMoveChangeImageTabProviderBase(layoutTabName, layoutNodeName,
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\SheathingLayout\",
                @"Sheathing_LayoutTree_Tab1")
            {
                Data = partConfigurationVm.SheatingLayoutSettings,
                TelemetryName = "Pa_LayoutT"
            };

            // Second tab of the layout node. It edits SplitSettings rather than the layout
            // settings.
            var splitSettingsTab = new SplitSettingsTabProvider()
            {
                Data = partConfigurationVm.SplitSettings
            };

            // Fills in missing split settings so the split settings tab does not bind to a null
            // SplitS. This runs after the tab object is created but before the node is added to
            // TreeNodes.
            if (partConfigurationVm.SplitSettings.SplitS == null)
            {
                partConfigurationVm.SplitSettings.SplitS = new SplitExtentions.SplitSettings();
            }

            // Copy of the caption, possibly the split-tool one, used as the node title.
            string layoutNodeNameSup = layoutNodeName;
            ObservableCollectionEx<ITreeViewTabProvider> layoutTabProviders = new ObservableCollectionEx<ITreeViewTabProvider>();
            layoutTabProviders.Add(layoutTabProvider);
            // Inside the layout node, the layout tab comes first and the split settings tab
            // second.
            layoutTabProviders.Add(splitSettingsTab);
            // The node is bound to SheatingLayoutSettings, the same object as its first tab.
            var layoutNode = new TreeViewNodeProvider(layoutNodeNameSup, layoutTabProviders, "SheathingLayout")
            {
                ImageResourceName =
                    TreeImagesBasePathPartConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"SheathingLayoutTree.png"
                        : jointPartStringextension + @"paneling layout.png"),
                Data = partConfigurationVm.SheatingLayoutSettings,
                TelemetryName = "Pa_SplitSettingsM"
            };
            TreeNodes.Add(layoutNode);
            //--------------------------------------------------------------------

            var divisionProfileTabProvider = new GenericMouseMoveChangeImageTabProviderBase("DivisionProfileSingleLayerTab",
                FramingLocalizationUtils.GetString("globalCaptionPartLayout"),
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\SheathingLayout\",
                @"Sheathing_LayoutTree_Tab1")
            {
                Data = partConfigurationVm.SheatingLayoutSettings,
                TelemetryName = "Pa_DivProfT"
            };

            // The node caption differs from the tab caption: the node reads as division profile,
            // while its tab reuses the layout caption.
            var divisionProfileNodeName = Localization.GetString("globalCaptionDivisionProfile");
            ObservableCollectionEx<ITreeViewTabProvider> divisionProfileTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            divisionProfileTabProviders.Add(divisionProfileTabProvider);
            var divisionProfileNode = new TreeViewNodeProvider(divisionProfileNodeName,
                divisionProfileTabProviders, "DivisionProfile")
            {
                ImageResourceName =
                    TreeImagesBasePathPartConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"SheathingLayoutTree.png"
                        : jointPartStringextension + @"paneling division profile.png"),
                Data = partConfigurationVm.SheatingLayoutSettings,
                TelemetryName = "Pa_DivProfM"
            };
            TreeNodes.Add(divisionProfileNode);
            //----------------------------------- Sheathing mark tab --------------------

            var markTabProvider = new GenericMouseMoveChangeImageTabProviderBase("SheatingMarkTabSingleLayer",
                FramingLocalizationUtils.GetString("globalCaptionSheathingMark"),
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\Mark\",
                @"Sheathing_MarkTree_Tab1")
            {
                Data = partConfigurationVm.SheatingMarkSettings,
                TelemetryName = "Pa_MarkT"
            };

            // The mark node and tab both edit SheatingMarkSettings. In steel tools the node reuses
            // the layout tree image.
            var markNodeName = Localization.GetString("globalCaptionSheathingMark");

            ObservableCollectionEx<ITreeViewTabProvider> markTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            markTabProviders.Add(markTabProvider);
            var markNode = new TreeViewNodeProvider(markNodeName, markTabProviders, "SheathingMark")
            {
                ImageResourceName =
                    TreeImagesBasePathPartConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"SheathingLayoutTree.png"
                        : jointPartStringextension + @"paneling mark settings.png"),
                Data = partConfigurationVm.SheatingMarkSettings,
                TelemetryName = "Pa_MarkM"
            };
            TreeNodes.Add(markNode);
            //-------------------------------------------------------------------

            var additionalOpeningOffsetTabProvider = new GenericMouseMoveChangeImageTabProviderBase(
                "AdditionalOpeningOffsetTabTabSingleLayer",
                FramingLocalizationUtils.GetString("globalCaptionOpening"),
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\Opening\",
                @"Sheathing_OpeningTree_Tab1")
            {
                Data = partConfigurationVm.OpeningsSettings,
                TelemetryName = "OpOffsetT"
            };

            // The opening node and its single tab both edit OpeningsSettings. Unlike the
            // split-tool builder, this builder does not switch OpeningsSettings into openings-only
            // modification.
            var openingNodeName = Localization.GetString("globalCaptionOpening");

            ObservableCollectionEx<ITreeViewTabProvider> openingTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            openingTabProviders.Add(additionalOpeningOffsetTabProvider);
            var openingNode = new TreeViewNodeProvider(openingNodeName, openingTabProviders, "Opening")
            {
                ImageResourceName =
                    TreeImagesBasePathPartConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"OpeningTree.png"
                        : jointPartStringextension + @"paneling opening.png"),
                Data = partConfigurationVm.OpeningsSettings,
                TelemetryName = "OpeningsM"
            };
            TreeNodes.Add(openingNode);
            //--------------------------- L connection -------------------------------------
            //----------- Outter corners L -----------------------
            var lOuterCornerTab = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsSingleLayerWithSecondaryTab",
                Localization.GetString("globalCaptionOuterCorner"),
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\L\Outer-Corner-Inner-Sheating\",
                @"LConnectionTree_Tab1")
            {
                Data = partConfigurationVm.LConnectionSettings.OuterCornerList,
                AddTabCommand = new RelayCommandWithRS(param => partConfigurationVm.LConnectionSettings.AddOuterCornerSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    // RemoveTabCommand for outer L corners. lastIndex holds the list count, so the
                    // last entry is removed only while more than one remains. Example: a count of
                    // 3 removes the entry at index 2, and a count of 1 removes nothing, so this
                    // command never empties the list. New entries come from
                    // LConnectionSettings.AddOuterCornerSettings.
                    var lastIndex = partConfigurationVm.LConnectionSettings.OuterCornerList.Count;

                    if (lastIndex > 1)
                    {
                        partConfigurationVm.LConnectionSettings.OuterCornerList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "Pa_LConnOutT"
            };

            //----------- Inner corner L --------------------------
            var lInnerCornerTab = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsSingleLayerWithSecondaryTab",
                Localization.GetString("globalCaptionInnerInnerCorner"),
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\L\Inner-Corner-Inner-Sheating\",
                @"LConnectionTree_Tab2")
            {
                Data = partConfigurationVm.LConnectionSettings.InnerCornerList,
                AddTabCommand = new RelayCommandWithRS(param => partConfigurationVm.LConnectionSettings.AddInnerCornerSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    // Same keep-one rule for inner L corners: a count of 2 removes the entry at
                    // index 1, and a count of 1 leaves the list alone.
                    var lastIndex = partConfigurationVm.LConnectionSettings.InnerCornerList.Count;

                    if (lastIndex > 1)
                    {
                        partConfigurationVm.LConnectionSettings.InnerCornerList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "Pa_LConnInT"
            };

            var lConnectionNodeName = Localization.GetString("globalCaptionLConnection");

            ObservableCollectionEx<ITreeViewTabProvider> lConnectionTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            // The outer corner tab is declared first but added second, so the inner corner tab
            // leads inside the L node.
            lConnectionTabProviders.Add(lInnerCornerTab);
            lConnectionTabProviders.Add(lOuterCornerTab);
            // Starting visibility comes from the InitTabs flag. The VisibilityChanged handler
            // later ANDs that same flag with the view model's setting, so a node hidden by the
            // flag stays hidden.
            var lConnectionNode = new TreeViewNodeProvider(lConnectionNodeName, lConnectionTabProviders,
                "LConnection")
            {
                ImageResourceName =
                    TreeImagesBasePathPartConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"LConnectionTree.png"
                        : jointPartStringextension + @"paneling L connection.png"),
                Data = partConfigurationVm.LConnectionSettings,
                IsVisible = isVisibleTreeOrTab,
                TelemetryName = "Pa_LConnM"
            };
            TreeNodes.Add(lConnectionNode);

            //--------------------------- V connection -------------------------------------
            //----------- Outter corners V -----------------------
            var vOuterCornerTab = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsSingleLayerWithSecondaryTab",
                Localization.GetString("globalCaptionOuterCorner"),
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\V\Outer-Corner-Inner-Sheating\",
                @"LConnectionTree_Tab1")
            {
                Data = partConfigurationVm.VConnectionSettings.OuterCornerList,
                AddTabCommand = new RelayCommandWithRS(param => partConfigurationVm.VConnectionSettings.AddOuterCornerSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    // Same keep-one removal for the V outer corner list, through
                    // VConnectionSettings.
                    var lastIndex = partConfigurationVm.VConnectionSettings.OuterCornerList.Count;

                    if (lastIndex > 1)
                    {
                        partConfigurationVm.VConnectionSettings.OuterCornerList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "Pa_VConnOutT"
            };

            //----------- Inner corner V --------------------------
            var vInnerCornerTab = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsSingleLayerWithSecondaryTab",
                Localization.GetString("globalCaptionInnerInnerCorner"),
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\V\Inner-Corner-Inner-Sheating\",
                @"LConnectionTree_Tab2")
            {
                Data = partConfigurationVm.VConnectionSettings.InnerCornerList,
                AddTabCommand = new RelayCommandWithRS(param => partConfigurationVm.VConnectionSettings.AddInnerCornerSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    // Same keep-one removal for the V inner corner list.
                    var lastIndex = partConfigurationVm.VConnectionSettings.InnerCornerList.Count;

                    if (lastIndex > 1)
                    {
                        partConfigurationVm.VConnectionSettings.InnerCornerList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "Pa_VConnInT"
            };

            // V has its own tree caption key. Its tabs reuse the L tab template and L image names,
            // but with the V image folders.
            var vConnectionNodeName = Localization.GetString("globalCaptionVConnectionTree");

            ObservableCollectionEx<ITreeViewTabProvider> vConnectionTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            // Inner corner tab first and outer second, matching the L node.
            vConnectionTabProviders.Add(vInnerCornerTab);
            vConnectionTabProviders.Add(vOuterCornerTab);
            // Gated at start by the same InitTabs flag as the L node.
            var vConnectionNode = new TreeViewNodeProvider(vConnectionNodeName, vConnectionTabProviders,
                "VConnection")
            {
                ImageResourceName =
                    TreeImagesBasePathPartConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"VConnectionTree.png"
                        : jointPartStringextension + @"paneling V connection.png"),
                Data = partConfigurationVm.VConnectionSettings,
                IsVisible = isVisibleTreeOrTab,
                TelemetryName = "Pa_VConnM"
            };
            TreeNodes.Add(vConnectionNode);
            //--------------------------- Free start end connection ------------------------
            //----------- Inner settings layer FREE end--------------------------
            var freeStartEndInnerTab = new GenericMouseMoveChangeImageTabProviderBase(
                "PartStartEndConnectionSettingsTabSingleLayer",
                Localization.GetString("globalCaptionStartEndConnection"),
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\EndConnection\Start-End-Connection-Inner\",
                @"EndConnectionTree_Tab1")
            {
                Data = partConfigurationVm.FreeEndConnectionSettings.StartEndConnectionSheathingSettings,
                IsVisible = isVisibleTreeOrTab,
                TelemetryName = "StEnConnT"
            };

            //----------- Total free end tab --------------------------
            var totallyFreeTab = new GenericMouseMoveChangeImageTabProviderBase(
                "PartConnectionSingleSettingsTabSingleLayer",
                FramingLocalizationUtils.GetString("globalCaptionFreeStartEnd"),
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\EndConnection\Free-End-Outer-Inner\",
                @"EndConnectionTree_Tab3")
            {
                Data = partConfigurationVm.FreeEndConnectionSettings.FreeEndSettingsVm,
                TelemetryName = "FreeStEnCT"
            };

            // The end connection node holds the start/end tab and the totally free tab. Only the
            // start/end tab takes the InitTabs flag; the totally free tab starts visible.
            var freeStartEndConnectionNodeName = Localization.GetString("globalCaptionEndConnection");

            ObservableCollectionEx<ITreeViewTabProvider> freeStartEndConnectionTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            freeStartEndConnectionTabProviders.Add(freeStartEndInnerTab);
            freeStartEndConnectionTabProviders.Add(totallyFreeTab);
            // Bound to FreeEndConnectionSettings as a whole, while each of its two tabs edits one
            // part of it.
            var endConnectionNode = new TreeViewNodeProvider(freeStartEndConnectionNodeName,
                freeStartEndConnectionTabProviders, "EndConnection")
            {
                ImageResourceName =
                    TreeImagesBasePathPartConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"EndConnectionTree.png"
                        : jointPartStringextension + @"paneling end connection.png"),
                Data = partConfigurationVm.FreeEndConnectionSettings,
                TelemetryName = "EnConnM"
            };
            TreeNodes.Add(endConnectionNode);

            // Set after creation, so the node starts hidden inside the split part tool, regardless
            // of the InitTabs flag. The VisibilityChanged handler later overwrites it with the
            // view model's own setting.
            endConnectionNode.IsVisible = !SplitPartsConfigurationRepository.IsSplitPartTool;

            //--------------------------- T-connection -------------------------------------
            var tConnectionTab = new GenericMouseMoveChangeImageTabProviderBase("PartConnectionSettingsSingleLayerWithSecondaryTab",
            Localization.GetString("globalCaptionTConnection"),
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\T\",
                @"TConnectionTree_Tab1")
            {
                Data = partConfigurationVm.TConnection.SettingsList,
                AddTabCommand = new RelayCommandWithRS(param => partConfigurationVm.TConnection.AddSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    // Same keep-one removal for the T connection settings list.
                    var lastIndex = partConfigurationVm.TConnection.SettingsList.Count;

                    if (lastIndex > 1)
                    {
                        partConfigurationVm.TConnection.SettingsList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "TConnT"
            };

            var tConnectionNodeName = Localization.GetString("globalCaptionTConnection");

            ObservableCollectionEx<ITreeViewTabProvider> tConnectionTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            tConnectionTabProviders.Add(tConnectionTab);
            // The T node also starts gated by the InitTabs flag.
            var tConnectionNode = new TreeViewNodeProvider(tConnectionNodeName, tConnectionTabProviders,
                "TConnection")
            {
                ImageResourceName =
                    TreeImagesBasePathPartConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"TConnectionTree.png"
                        : jointPartStringextension + @"paneling T connection.png"),
                Data = partConfigurationVm.TConnection,
                IsVisible = isVisibleTreeOrTab,
                TelemetryName = "TConnM"
            };
            TreeNodes.Add(tConnectionNode);
            //-------------------------------------------------------------------------------

            //--------------------------- CNC nailing --------------------------------

            var nailingTab = new CncNailingTab()
            {
                DisplayName = Ac.Mui.Localization.GetString("globalCaptionPartCncNailing"),
                Data = partConfigurationVm.CncNailingSettings,
                TelemetryName = "Pa_NailT"
            };

            // The nailing tab and node share one caption key. Here the tab's DisplayName is set
            // directly in its initializer.
            var nailingNodeName = Ac.Mui.Localization.GetString("globalCaptionPartCncNailing");

            ObservableCollectionEx<ITreeViewTabProvider> nailingTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            nailingTabProviders.Add(nailingTab);

            // Visible only when OPEN_ALL_TREE is set. The VisibilityChanged handler below never
            // touches this node, so its visibility stays as built.
            var nailingNode = new TreeViewNodeProvider(nailingNodeName, nailingTabProviders,
                "SheathingCncNailing")
            {
                ImageResourceName =
                    TreeImagesBasePathPartConf + (GLOBAL_STATE.IsSteelTool()
                        ? "SheathingLayoutTree.png"
                        : jointPartStringextension + "paneling layout.png"),
                Data = partConfigurationVm.SheatingLayoutSettings,
                IsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE,
                TelemetryName = "Pa_NailM"
            };
            TreeNodes.Add(nailingNode);
            //-------------------------------------------------------------------------------

            TreeNodes.ForEachExt(x => x.SetVerticalListViewItems());

            // Every raise reapplies all visibilities from the event's settings and overrides the
            // starting IsVisible values set above. The lambda captures the local nodes and tabs,
            // so they stay referenced as long as the view model holds the handler. The connection
            // nodes are ANDed with the InitTabs flag, while dimensions, layout, division profile,
            // mark, opening and end connection follow the settings alone.
            partConfigurationVm.VisibilityChanged += (sender, args) =>
            {
                var v = args.VisibilitySettings;

                // IsModification is pushed to every connection tab that carries add and remove
                // commands.
                var isModification = v.IsModification;

                //dimension tab
                dimensionsNode.IsVisible = v.IsSheathingDimensionsVisible;

                //layout tab
                layoutNode.IsVisible = v.IsSheathingLayoutVisible;

                //divison tab
                divisionProfileNode.IsVisible = v.IsDivisionProfileVisible;

                //mark tabs
                markNode.IsVisible = v.IsMarkSettingsVisible;

                //opening tabs
                openingNode.IsVisible = v.IsOpeningVisible;

                //lTabs
                lConnectionNode.IsVisible = isVisibleTreeOrTab && v.IsLConnectionVisible;
                // Each L corner tab follows its own corner flag, independent of the node flag and
                // of the InitTabs flag.
                lOuterCornerTab.IsModification = isModification;
                lOuterCornerTab.IsVisible = v.IsLConnectionOuterCornerVisible;
                lInnerCornerTab.IsModification = isModification;
                lInnerCornerTab.IsVisible = v.IsLConnectionInnerCornerVisible;

                //vTabs
                vConnectionNode.IsVisible = isVisibleTreeOrTab && v.IsVConnectionVisible;
                // The V corner tabs follow the same pattern as the L ones.
                vOuterCornerTab.IsModification = isModification;
                vOuterCornerTab.IsVisible = v.IsVConnectionOuterCornerVisible;
                vInnerCornerTab.IsModification = isModification;
                vInnerCornerTab.IsVisible = v.IsVConnectionInnerCornerVisible;

                //tTabs
                tConnectionTab.IsModification = isModification;
                // The T node has a single tab, so only the node is gated; the tab receives just
                // the modification state.
                tConnectionNode.IsVisible = isVisibleTreeOrTab && v.IsTConnectionVisible;


                //fre endconnection Tab
                endConnectionNode.IsVisible = v.IsEndConnectionVisible;
                // The start/end tab is the only tab gated by the InitTabs flag.
                freeStartEndInnerTab.IsVisible = isVisibleTreeOrTab && v.IsStartEndConnectionVisible;
                // The totally free tab shows when either the start side or the end side is free;
                // when both are false, it is hidden.
                totallyFreeTab.IsVisible = v.IsFreeStartConnectionVisible || v.IsFreeEndConnectionVisible;
            };
        }

        /// <summary>
        /// Split-part-tool tree with three nodes: layout, division profile and opening. It has no
        /// connection or nailing nodes and subscribes no VisibilityChanged handler, so every node
        /// keeps the visibility it was built with.
        /// </summary>
        private void InitTabsPartConfigurationSplitTool(PartConfigurationVM partConfigurationVm, bool isVisibleTreeOrTab)
        {
            // An empty wall type list is passed, so the part view model is prepared without the
            // document's wall types.
            partConfigurationVm.InitViewModel(new List<HostObjAttributesInfoExtended>());

            // Stays empty here, so wood tools use the wall-style image names even for floor or
            // roof frames.
            var jointPartStringextension = "";

            // The split-tool caption is set both on the layout node and on the layout settings
            // object.
            var layoutNodeName = FramingLocalizationUtils.GetString("globalCaptionPartLayoutSplitPartTool");
            partConfigurationVm.SheatingLayoutSettings.DisplayName = layoutNodeName;

            // added new tab for additional offset from split settings
            var splitSettingsTab = new GenericMouseMoveChangeImageTabProviderBase("AdditionalOffsetTab",
                Localization.GetString("labelAdditionalOffset"),
                string.Empty, string.Empty)
            {
                Data = partConfigurationVm.SheatingLayoutSettings,
                TelemetryName = "Pa_AddOffT"
            };

            // The first layout tab is bound to the whole part view model, not to a settings slice.
            // It reuses the dimensions image folder with split-tool image names. The
            // additional-offset tab declared above has an empty image folder and image name, and
            // it edits SheatingLayoutSettings.
            var layoutTabSptUsedLts = new GenericMouseMoveChangeImageTabProviderBase("SheathingLayoutTabSingleLayerSplitPartTool",
                layoutNodeName,
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\SheatingDimensions\",
                @"SheathingDimensionsTree_Tab1_SP")
            {
                Data = partConfigurationVm,
                TelemetryName = "Pa_LayoutT"
            };

            ObservableCollectionEx<ITreeViewTabProvider> layoutTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            // Layout tab first, additional offset tab second.
            layoutTabProviders.Add(layoutTabSptUsedLts);
            layoutTabProviders.Add(splitSettingsTab);

            // The node title and the first tab's caption are the same split-tool text.
            var layoutNode = new TreeViewNodeProvider(layoutNodeName, layoutTabProviders, "SheathingLayout")
            {
                ImageResourceName =
                    TreeImagesBasePathPartConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"SheathingLayoutTree.png"
                        : jointPartStringextension + @"paneling layout.png"),
                Data = partConfigurationVm.SheatingLayoutSettings,
                TelemetryName = "Pa_LayoutM"
            };

            TreeNodes.Add(layoutNode);
            //--------------------------------------------------------------------

            var divisionProfileTabProvider = new GenericMouseMoveChangeImageTabProviderBase("DivisionProfileSingleLayerTab",
                FramingLocalizationUtils.GetString("globalCaptionPartLayout"),
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\SheathingLayout\",
                @"Sheathing_LayoutTree_Tab1_SP")
            {
                Data = partConfigurationVm.SheatingLayoutSettings,
                TelemetryName = "Pa_DivProfT"
            };

            // Division profile is built as in the full part tree, but its tab uses split-tool
            // image names.
            var divisionProfileNodeName = Ac.Mui.Localization.GetString("globalCaptionDivisionProfile");
            ObservableCollectionEx<ITreeViewTabProvider> divisionProfileTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            divisionProfileTabProviders.Add(divisionProfileTabProvider);
            var divisionProfileNode = new TreeViewNodeProvider(divisionProfileNodeName,
                divisionProfileTabProviders, "DivisionProfile")
            {
                ImageResourceName =
                    TreeImagesBasePathPartConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"SheathingLayoutTree.png"
                        : jointPartStringextension + @"paneling division profile.png"),
                Data = partConfigurationVm.SheatingLayoutSettings,
                TelemetryName = "Pa_DivProfM"
            };
            TreeNodes.Add(divisionProfileNode);
            //-------------------------------------------------------------------

            partConfigurationVm.OpeningsSettings.Opening.IsSelected = true;
            // it has been set to true, because no other way than 
            // to get results saved as a general configuration
            partConfigurationVm.OpeningsSettings.IsOnlyOpeningsModification = true;

            // Built after the opening flags above are set, so this tab binds to settings that
            // already have the opening selected and openings-only modification on.
            var additionalOpeningOffsetTabProvider = new GenericMouseMoveChangeImageTabProviderBase(
                "AdditionalOpeningOffsetTabTabSingleLayer",
                FramingLocalizationUtils.GetString("globalCaptionOpening"),
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component" +
                @"\Forms\PartConfiguration\Resources\NonSheathingParts\Images\Tabs\Opening\",
                @"Sheathing_OpeningTree_Tab1_SP")
            {
                Data = partConfigurationVm.OpeningsSettings,
                TelemetryName = "OpOffT"
            };

            var openingNodeName = Ac.Mui.Localization.GetString("globalCaptionOpening");

            ObservableCollectionEx<ITreeViewTabProvider> openingTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            openingTabProviders.Add(additionalOpeningOffsetTabProvider);
            // Same opening node as the full part tree; only the tab's image name differs.
            var openingNode = new TreeViewNodeProvider(openingNodeName, openingTabProviders, "Opening")
            {
                ImageResourceName =
                    TreeImagesBasePathPartConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"OpeningTree.png"
                        : jointPartStringextension + @"paneling opening.png"),
                Data = partConfigurationVm.OpeningsSettings,
                TelemetryName = "OpeningsM"
            };
            TreeNodes.Add(openingNode);
            //------------------------------------------------------------------

            TreeNodes.ForEachExt(x => x.SetVerticalListViewItems());
        }

        /// <summary>
        /// Builds the sheathing tree with ten nodes in the same order as the part tree. Most nodes
        /// hold separate inner and outer sheathing tabs, and the L and V nodes each hold four
        /// corner tabs. Display attributes and connection view models are initialized first, so the
        /// tabs bind to prepared settings. A VisibilityChanged handler then combines per-node flags
        /// with the inner and outer sheathing flags.
        /// </summary>
        private void InitTabsSheathingConfiguration(SheathingConfigurationVM sheathingConfigVm, bool isVisibleTreeOrTab)
        {
            //************************
            //*** Set Display Attributes
            //************************
            sheathingConfigVm.SheatingDimensionSettings.InitDisplayAttributes(false);
            // L and V connection settings share InitViewModel and differ only in the boolean; both
            // receive the document's wall types.
            sheathingConfigVm.LConnectionSettings.InitViewModel(false, _wallTypes);
            sheathingConfigVm.VConnectionSettings.InitViewModel(true, _wallTypes);
            // T connection settings take only the wall types.
            sheathingConfigVm.TConnectionSettings.InitViewModel(_wallTypes);

            //************************
            //*** Set start and end connection 
            //************************
            sheathingConfigVm.FreeEndConnectionSettings.InitDisplayAttributes();

            // Layout, mark and opening offsets are prepared here, after the end connection
            // settings and before any tab is created.
            sheathingConfigVm.SheatingLayoutSettings.InitDisplayAttributes();
            sheathingConfigVm.SheatingMarkSettings.InitDisplayAttributes();
            sheathingConfigVm.AdditionalOpeningOffsets.InitDisplayAttributes();

            // Same floor or roof prefix as in the part tree, applied here to the sheathing image
            // file names instead of the paneling ones.
            var jointPartStringextension = "";
            if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame)
            {
                jointPartStringextension = "floor ";
            }
            else if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.RoofFrame)
            {
                jointPartStringextension = "roof ";
            }

            //############ Nastavení
            var sheathingTabProvider = new SheatingDimensionsTabProvider
            {
                Data = sheathingConfigVm.SheatingDimensionSettings
            };
            // The dimensions tab uses a dedicated provider type, and neither it nor this node gets
            // a TelemetryName.
            var sheathingNodeName = Localization.GetString("globalCaptionSheatingDimensions");
            ObservableCollectionEx<ITreeViewTabProvider> sheathingTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            sheathingTabProviders.Add(sheathingTabProvider);
            var dimensionsNode = new TreeViewNodeProvider(sheathingNodeName, sheathingTabProviders,
                "SheatingDimensions")
            {
                ImageResourceName =
                    TreeImagesBasePathSheathingConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"SheathingDimensionsTree.png"
                        : jointPartStringextension + @"sheathing dimensions.png"),
                Data = sheathingConfigVm.SheatingDimensionSettings
            };
            TreeNodes.Add(dimensionsNode);

            //############ Vrstvy pokrytí
            var layoutInnerTabProvider = new SheatingLayoutInnerTabProvider
            {
                Data = sheathingConfigVm.SheatingLayoutSettings.InnerSheathing,
                TelemetryName = "Pa_LayInT"
            };
            // The layout node gets an inner tab and an outer tab, bound to InnerSheathing and
            // OuterSheathing of the layout settings. The handler shows each tab by the matching
            // sheathing flag.
            var layoutOuterTabProvider = new SheatingLayoutOuterTabProvider
            {
                Data = sheathingConfigVm.SheatingLayoutSettings.OuterSheathing,
                TelemetryName = "Pa_LayOutT"
            };
            var layoutNodeName = Localization.GetString("globalCaptionSheathingLayout");

            ObservableCollectionEx<ITreeViewTabProvider> layoutTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            layoutTabProviders.Add(layoutInnerTabProvider);
            layoutTabProviders.Add(layoutOuterTabProvider);
            var layoutNode = new TreeViewNodeProvider(layoutNodeName, layoutTabProviders, "SheathingLayout")
            {
                ImageResourceName =
                    TreeImagesBasePathSheathingConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"SheathingLayoutTree.png"
                        : jointPartStringextension + @"sheathing layout.png"),
                Data = sheathingConfigVm.SheatingLayoutSettings,
                TelemetryName = "Pa_LayM"
            };
            TreeNodes.Add(layoutNode);

            //############ Rozdělovací profily
            var divisionProfileInnerTabProvider = new DivisionProfileInnerTabProvider
            {
                Data = sheathingConfigVm.SheatingLayoutSettings.InnerSheathing,
                TelemetryName = "DivProfInT"
            };
            // The division profile tabs bind to the same InnerSheathing and OuterSheathing objects
            // as the layout tabs, so both nodes edit one pair of objects.
            var divisionProfileOuterTabProvider = new DivisionProfileOuterTabProvider
            {
                Data = sheathingConfigVm.SheatingLayoutSettings.OuterSheathing,
                TelemetryName = "DivProfOutT"
            };
            var divisionProfileNodeName = Localization.GetString("globalCaptionDivisionProfile");

            ObservableCollectionEx<ITreeViewTabProvider> divisionProfileTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            divisionProfileTabProviders.Add(divisionProfileInnerTabProvider);
            divisionProfileTabProviders.Add(divisionProfileOuterTabProvider);
            var divisionProfileNode = new TreeViewNodeProvider(divisionProfileNodeName,
                divisionProfileTabProviders, "DivisionProfile")
            {
                ImageResourceName =
                    TreeImagesBasePathSheathingConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"SheathingLayoutTree.png"
                        : jointPartStringextension + @"sheathing division profile.png"),
                Data = sheathingConfigVm.SheatingLayoutSettings,
                TelemetryName = "DivProfM"
            };
            TreeNodes.Add(divisionProfileNode);

            //############ Označení

            var markInnerTab = new SheatingMarkInnerTabProvider
            {
                Data = sheathingConfigVm.SheatingMarkSettings.InnerSheathing,
                TelemetryName = "Pa_MarkInT"
            };
            // The mark tabs split the mark settings into inner and outer sheathing in the same
            // way.
            var markOuterTab = new SheatingMarkOuterTabProvider
            {
                Data = sheathingConfigVm.SheatingMarkSettings.OuterSheathing,
                TelemetryName = "Pa_MarkOutT"
            };
            var markNodeName = Localization.GetString("globalCaptionSheathingMark");

            ObservableCollectionEx<ITreeViewTabProvider> markTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            markTabProviders.Add(markInnerTab);
            markTabProviders.Add(markOuterTab);
            var markNode = new TreeViewNodeProvider(markNodeName, markTabProviders, "SheathingMark")
            {
                ImageResourceName =
                    TreeImagesBasePathSheathingConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"SheathingLayoutTree.png"
                        : jointPartStringextension + @"sheathing mark settings.png"),
                Data = sheathingConfigVm.SheatingMarkSettings,
                TelemetryName = "Pa_MarkM"
            };
            TreeNodes.Add(markNode);

            //############ Otvor
            var offsetInner = new AdditionalOpeningOffsetInnerTabProvider
            {
                Data = sheathingConfigVm.AdditionalOpeningOffsets.InnerSheathing,
                TelemetryName = "Pa_OpOffInT"
            };
            // The opening offset tabs follow the same inner/outer split on
            // AdditionalOpeningOffsets. The node uses the generic opening caption.
            var offsetOuter = new AdditionalOpeningOffsetOutterTabProvider
            {
                Data = sheathingConfigVm.AdditionalOpeningOffsets.OuterSheathing,
                TelemetryName = "Pa_OpOffOutT"
            };
            var additionalOpeningOffsetsNodeName = Localization.GetString("globalCaptionOpening");

            ObservableCollectionEx<ITreeViewTabProvider> additionalOpeningOffsetProvider =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            additionalOpeningOffsetProvider.Add(offsetInner);
            additionalOpeningOffsetProvider.Add(offsetOuter);
            var additionalOpeningOffsets = new TreeViewNodeProvider(additionalOpeningOffsetsNodeName,
                additionalOpeningOffsetProvider, "Opening")
            {
                ImageResourceName =
                    TreeImagesBasePathSheathingConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"OpeningTree.png"
                        : jointPartStringextension + @"sheathing opening.png"),
                Data = sheathingConfigVm.AdditionalOpeningOffsets,
                TelemetryName = "Pa_OpOffM"
            };
            TreeNodes.Add(additionalOpeningOffsets);

            //--------------------------- L connection -------------------------------------
            //----------- Outter corners L -----------------------
            var lOuterCornerInnerTab = new LOutterCornerInnerTabProvider
            {
                Data = sheathingConfigVm.LConnectionSettings.OuterCornerInnerSheathingSettingsList,
                AddTabCommand = new RelayCommandWithRS(param => sheathingConfigVm.LConnectionSettings.AddOuterCornerInnerSheathingSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    // Keep-one removal for the L outer-corner, inner-sheathing list: the last
                    // entry is removed only while the count is above one.
                    var lastIndex = sheathingConfigVm.LConnectionSettings.OuterCornerInnerSheathingSettingsList.Count;

                    if (lastIndex > 1)
                    {
                        sheathingConfigVm.LConnectionSettings.OuterCornerInnerSheathingSettingsList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "Pa_LOutCorInT"
            };

            //----------- Inner corner L --------------------------
            var lOuterCornerOuterTab = new LOuterCornerOuterTabProvider
            {
                Data = sheathingConfigVm.LConnectionSettings.OuterCornerOuterSheathingSettingsList,
                AddTabCommand = new RelayCommandWithRS(param => sheathingConfigVm.LConnectionSettings.AddOuterCornerOuterSheathingSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    // Same rule for the L outer-corner, outer-sheathing list.
                    var lastIndex = sheathingConfigVm.LConnectionSettings.OuterCornerOuterSheathingSettingsList.Count;

                    if (lastIndex > 1)
                    {
                        sheathingConfigVm.LConnectionSettings.OuterCornerOuterSheathingSettingsList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "Pa_LOutCorOutT"
            };

            // Third L list, for the inner corner with outer sheathing. It has its own add method
            // and the same keep-one removal.
            var lInnerCornerOuterTab = new LInnerCornerOuterTabProvider
            {
                Data = sheathingConfigVm.LConnectionSettings.InnerCornerOuterSheathingSettingsList,
                AddTabCommand = new RelayCommandWithRS(param => sheathingConfigVm.LConnectionSettings.AddInnerCornerOuterSheathingSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    // Example: a count of 2 removes the entry at index 1 and leaves one.
                    var lastIndex = sheathingConfigVm.LConnectionSettings.InnerCornerOuterSheathingSettingsList.Count;

                    if (lastIndex > 1)
                    {
                        sheathingConfigVm.LConnectionSettings.InnerCornerOuterSheathingSettingsList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "Pa_LInCorOutT"
            };

            // Fourth L list, for the inner corner with inner sheathing.
            var lInnerCornerInnerTab = new LInnerCornerInnerTabProvider
            {
                Data = sheathingConfigVm.LConnectionSettings.InnerCornerInnerSheathingSettingsList,
                AddTabCommand = new RelayCommandWithRS(param => sheathingConfigVm.LConnectionSettings.AddInnerCornerInnerSheathingSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    var lastIndex = sheathingConfigVm.LConnectionSettings.InnerCornerInnerSheathingSettingsList.Count;

                    if (lastIndex > 1)
                    {
                        sheathingConfigVm.LConnectionSettings.InnerCornerInnerSheathingSettingsList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "Pa_LInCorInT"
            };
            var lConnectionNodeName = Localization.GetString("globalCaptionLConnection");
            ObservableCollectionEx<ITreeViewTabProvider> lConnectionTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            // Tab order in the L node is both inner-sheathing tabs first, then both
            // outer-sheathing tabs. Within each pair, the outer corner comes before the inner
            // corner.
            lConnectionTabProviders.Add(lOuterCornerInnerTab);
            lConnectionTabProviders.Add(lInnerCornerInnerTab);
            lConnectionTabProviders.Add(lOuterCornerOuterTab);
            lConnectionTabProviders.Add(lInnerCornerOuterTab);
            // Starts gated by the InitTabs flag, like the V and T nodes.
            var lConnectionNode = new TreeViewNodeProvider(lConnectionNodeName, lConnectionTabProviders,
                "LConnection")
            {
                ImageResourceName =
                    TreeImagesBasePathSheathingConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"LConnectionTree.png"
                        : jointPartStringextension + @"sheathing L connection.png"),
                Data = sheathingConfigVm.LConnectionSettings,
                IsVisible = isVisibleTreeOrTab,
                TelemetryName = "Pa_LCorM"
            };
            TreeNodes.Add(lConnectionNode);

            //--------------------------- V connection -------------------------------------
            //----------- Outter corners V -----------------------
            var vOuterCornerInnerTab = new VOuterCornerInnerTab
            {
                Data = sheathingConfigVm.VConnectionSettings.OuterCornerInnerSheathingSettingsList,
                AddTabCommand = new RelayCommandWithRS(param => sheathingConfigVm.VConnectionSettings.AddOuterCornerInnerSheathingSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    // The V node repeats the four-list structure and the keep-one removal on
                    // VConnectionSettings.
                    var lastIndex = sheathingConfigVm.VConnectionSettings.OuterCornerInnerSheathingSettingsList.Count;

                    if (lastIndex > 1)
                    {
                        sheathingConfigVm.VConnectionSettings.OuterCornerInnerSheathingSettingsList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "Pa_VOutCorInT"
            };

            //----------- Inner corner V --------------------------
            var vOuterCornerOuterTab = new VOuterCornerOuterTab
            {
                Data = sheathingConfigVm.VConnectionSettings.OuterCornerOuterSheathingSettingsList,
                AddTabCommand = new RelayCommandWithRS(param => sheathingConfigVm.VConnectionSettings.AddOuterCornerOuterSheathingSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    // Same keep-one rule for the V outer-corner, outer-sheathing list.
                    var lastIndex = sheathingConfigVm.VConnectionSettings.OuterCornerOuterSheathingSettingsList.Count;

                    if (lastIndex > 1)
                    {
                        sheathingConfigVm.VConnectionSettings.OuterCornerOuterSheathingSettingsList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "Pa_VOutCorOutT"
            };

            var vInnerCornerOuterTab = new VInnerCornerOuterTab
            {
                Data = sheathingConfigVm.VConnectionSettings.InnerCornerOuterSheathingSettingsList,
                AddTabCommand = new RelayCommandWithRS(param => sheathingConfigVm.VConnectionSettings.AddInnerCornerOuterSheathingSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    // Same keep-one rule for the V inner-corner, outer-sheathing list.
                    var lastIndex = sheathingConfigVm.VConnectionSettings.InnerCornerOuterSheathingSettingsList.Count;

                    if (lastIndex > 1)
                    {
                        sheathingConfigVm.VConnectionSettings.InnerCornerOuterSheathingSettingsList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "Pa_VInCorOutT"
            };
            var vInnerCornerInnerTab = new VInnerCornerInnerTab
            {
                Data = sheathingConfigVm.VConnectionSettings.InnerCornerInnerSheathingSettingsList,
                AddTabCommand = new RelayCommandWithRS(param => sheathingConfigVm.VConnectionSettings.AddInnerCornerInnerSheathingSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    // Same keep-one rule for the V inner-corner, inner-sheathing list.
                    var lastIndex = sheathingConfigVm.VConnectionSettings.InnerCornerInnerSheathingSettingsList.Count;

                    if (lastIndex > 1)
                    {
                        sheathingConfigVm.VConnectionSettings.InnerCornerInnerSheathingSettingsList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "Pa_VInCorInT"
            };
            var vConnectionNodeName = Localization.GetString("globalCaptionVConnectionTree");
            ObservableCollectionEx<ITreeViewTabProvider> vConnectionTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            // Same tab order as the L node.
            vConnectionTabProviders.Add(vOuterCornerInnerTab);
            vConnectionTabProviders.Add(vInnerCornerInnerTab);
            vConnectionTabProviders.Add(vOuterCornerOuterTab);
            vConnectionTabProviders.Add(vInnerCornerOuterTab);
            var vConnectionNode = new TreeViewNodeProvider(vConnectionNodeName, vConnectionTabProviders,
                "VConnection")
            {
                ImageResourceName =
                    TreeImagesBasePathSheathingConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"VConnectionTree.png"
                        : jointPartStringextension + @"sheathing V connection.png"),
                Data = sheathingConfigVm.VConnectionSettings,
                IsVisible = isVisibleTreeOrTab,
                TelemetryName = "Pa_VCorM"
            };
            TreeNodes.Add(vConnectionNode);

            //--------------------------- Free start end connection ------------------------
            //----------- Inner settings layer FREE end--------------------------
            var freeStartEndInnerTab = new FreeStartEndInner
            {
                Data = sheathingConfigVm.FreeEndConnectionSettings.StartEndConnectionInnerSheathingSettings,
                IsVisible = isVisibleTreeOrTab,
                TelemetryName = "Pa_StEnInT"
            };
            // The outer start/end tab starts gated by the InitTabs flag, like the inner one
            // declared above; the two totally free tabs below start visible.
            var freeStartEndOuterTab = new FreeStartEndOuter
            {
                Data = sheathingConfigVm.FreeEndConnectionSettings.StartEndConnectionOuterSheathingSettings,
                IsVisible = isVisibleTreeOrTab,
                TelemetryName = "Pa_StEnOutT"
            };

            //----------- Total free end tab --------------------------
            var totallyFreeEndInnerTabProvider = new FreeEndStartTabProvider
            {
                Data = sheathingConfigVm.FreeEndConnectionSettings.FreeEndConnectionInnerSheathingSettingsVm,
                TelemetryName = "Pa_FrEnInT"
            };
            // The totally free tabs bind to separate inner and outer free end view models of the
            // end connection settings.
            var totallyFreeEndOuterTabProvider = new FreeEndEndTabProvider
            {
                Data = sheathingConfigVm.FreeEndConnectionSettings.FreeEndConnectionOuterSheathingSettingsVm,
                TelemetryName = "Pa_FrEnOutT"
            };
            var freeStartEndConnectionNodeName = Localization.GetString("globalCaptionEndConnection");
            ObservableCollectionEx<ITreeViewTabProvider> freeStartEndConnectionTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            // The start/end inner and outer tabs come first, then the totally free inner and outer
            // tabs.
            freeStartEndConnectionTabProviders.Add(freeStartEndInnerTab);
            freeStartEndConnectionTabProviders.Add(freeStartEndOuterTab);
            freeStartEndConnectionTabProviders.Add(totallyFreeEndInnerTabProvider);
            freeStartEndConnectionTabProviders.Add(totallyFreeEndOuterTabProvider);
            // Unlike in the part tree, no split-tool check hides this node after creation; only
            // the VisibilityChanged handler changes it.
            var endConnectionNode = new TreeViewNodeProvider(freeStartEndConnectionNodeName,
                freeStartEndConnectionTabProviders, "EndConnection")
            {
                ImageResourceName =
                    TreeImagesBasePathSheathingConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"EndConnectionTree.png"
                        : jointPartStringextension + @"sheathing end connection.png"),
                Data = sheathingConfigVm.FreeEndConnectionSettings,
                TelemetryName = "Pa_EndCorM"
            };
            TreeNodes.Add(endConnectionNode);

            //--------------------------- T-connection -------------------------------------

            var tConnectionTabProvider = new ConnectionTabProvider
            {
                Data = sheathingConfigVm.TConnectionSettings.SettingsList,
                AddTabCommand = new RelayCommandWithRS(param => sheathingConfigVm.TConnectionSettings.AddSettings()),
                RemoveTabCommand = new RelayCommandWithRS(param =>
                {
                    // Keep-one removal for the T connection settings list.
                    var lastIndex = sheathingConfigVm.TConnectionSettings.SettingsList.Count;

                    if (lastIndex > 1)
                    {
                        sheathingConfigVm.TConnectionSettings.SettingsList.RemoveAt(lastIndex - 1);
                    }
                }),
                TelemetryName = "Pa_TConInT"
            };

            var tConnectionNodeName = Localization.GetString("globalCaptionTConnection");
            ObservableCollectionEx<ITreeViewTabProvider> tConnectionTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            tConnectionTabProviders.Add(tConnectionTabProvider);
            var tConnectionNode = new TreeViewNodeProvider(tConnectionNodeName, tConnectionTabProviders,
                "TConnection")
            {
                ImageResourceName =
                    TreeImagesBasePathSheathingConf + (GLOBAL_STATE.IsSteelTool()
                        ? @"TConnectionTree.png"
                        : jointPartStringextension + @"sheathing T connection.png"),
                Data = sheathingConfigVm.TConnectionSettings,
                IsVisible = isVisibleTreeOrTab
            };
            // Assigned after the initializer, which has the same effect as setting it inside.
            tConnectionNode.TelemetryName = "Pa_TConM";
            TreeNodes.Add(tConnectionNode);
            //-------------------------------------------------------------------------------

            //--------------------------- CNC nailing --------------------------------

            var nailingTab = new CncNailingTab()
            {
                Data = sheathingConfigVm.CncNailingSettings,
                TelemetryName = "Pa_NailT"
            };

            // Uses the sheathing-specific nailing caption; here the tab gets no DisplayName of its
            // own.
            var nailingNodeName = Localization.GetString("globalCaptionSheathingCncNailing");

            ObservableCollectionEx<ITreeViewTabProvider> nailingTabProviders =
                new ObservableCollectionEx<ITreeViewTabProvider>();
            nailingTabProviders.Add(nailingTab);

            // As in the part tree, this node is visible only with OPEN_ALL_TREE, and the
            // VisibilityChanged handler never touches it.
            var nailingNode = new TreeViewNodeProvider(nailingNodeName, nailingTabProviders,
                "SheathingCncNailing")
            {
                ImageResourceName =
                    TreeImagesBasePathSheathingConf + (GLOBAL_STATE.IsSteelTool()
                        ? "SheathingLayoutTree.png"
                        : jointPartStringextension + "sheathing layout.png"),
                Data = sheathingConfigVm.SheatingLayoutSettings,
                IsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE,
                TelemetryName = "Pa_NailM"
            };
            TreeNodes.Add(nailingNode);
            //-------------------------------------------------------------------------------

            TreeNodes.ForEachExt(x => x.SetVerticalListViewItems());

            //*********************
            //Visibility
            //*********************
            sheathingConfigVm.VisibilityChanged += (sender, args) =>
            {
                // Every raise reapplies all node and tab visibilities from the settings. The
                // lambda keeps the captured nodes and tabs referenced as long as the view model
                // holds it.
                var v = args.VisibilitySettings;

                // Pushed to all eight L and V corner tabs and to the T tab.
                var isModification = v.IsModification;

                //dimension tab
                sheathingTabProvider.IsVisible = v.IsSheathingDimensionsVisible;
                // Here both the dimensions tab and its node follow the same flag.
                dimensionsNode.IsVisible = v.IsSheathingDimensionsVisible;

                //layout tab
                layoutNode.IsVisible = v.IsSheathingLayoutVisible;
                // The inner and outer tabs of the layout, division profile, mark and opening nodes
                // follow the inner and outer sheathing flags, independent of their node flag.
                // Example: inner visible and outer hidden shows only the inner tab of each of
                // these nodes.
                layoutInnerTabProvider.IsVisible = v.IsInnerSheathingVisible;
                layoutOuterTabProvider.IsVisible = v.IsOuterSheathingVisible;

                //divison tab
                divisionProfileNode.IsVisible = v.IsDivisionProfileVisible;
                divisionProfileInnerTabProvider.IsVisible = v.IsInnerSheathingVisible;
                divisionProfileOuterTabProvider.IsVisible = v.IsOuterSheathingVisible;

                //mark tabs
                markNode.IsVisible = v.IsMarkSettingsVisible;
                markInnerTab.IsVisible = v.IsInnerSheathingVisible;
                markOuterTab.IsVisible = v.IsOuterSheathingVisible;

                //opening tabs
                additionalOpeningOffsets.IsVisible = v.IsOpeningVisible;
                offsetInner.IsVisible = v.IsInnerSheathingVisible;
                offsetOuter.IsVisible = v.IsOuterSheathingVisible;

                //lTabs
                lConnectionNode.IsVisible = isVisibleTreeOrTab && v.IsLConnectionVisible;
                // Each L corner tab needs both its sheathing side and its corner kind visible.
                // Example: inner sheathing hidden, outer visible, outer corners on and inner
                // corners off shows only the outer-corner, outer-sheathing tab.
                lOuterCornerInnerTab.IsModification = isModification;
                lOuterCornerInnerTab.IsVisible = v.IsInnerSheathingVisible && v.IsLConnectionOuterCornerVisible;
                lInnerCornerInnerTab.IsModification = isModification;
                lInnerCornerInnerTab.IsVisible = v.IsInnerSheathingVisible && v.IsLConnectionInnerCornerVisible;
                lOuterCornerOuterTab.IsModification = isModification;
                lOuterCornerOuterTab.IsVisible = v.IsOuterSheathingVisible && v.IsLConnectionOuterCornerVisible;
                lInnerCornerOuterTab.IsModification = isModification;
                lInnerCornerOuterTab.IsVisible = v.IsOuterSheathingVisible && v.IsLConnectionInnerCornerVisible;


                //vTabs
                vConnectionNode.IsVisible = isVisibleTreeOrTab && v.IsVConnectionVisible;
                // The V corner tabs apply the same two-flag rule.
                vOuterCornerInnerTab.IsModification = isModification;
                vOuterCornerInnerTab.IsVisible = v.IsInnerSheathingVisible && v.IsVConnectionOuterCornerVisible;
                vInnerCornerInnerTab.IsModification = isModification;
                vInnerCornerInnerTab.IsVisible = v.IsInnerSheathingVisible && v.IsVConnectionInnerCornerVisible;
                vOuterCornerOuterTab.IsModification = isModification;
                vOuterCornerOuterTab.IsVisible = v.IsOuterSheathingVisible && v.IsVConnectionOuterCornerVisible;
                vInnerCornerOuterTab.IsModification = isModification;
                vInnerCornerOuterTab.IsVisible = v.IsOuterSheathingVisible && v.IsVConnectionInnerCornerVisible;


                //fre endconnection Tab
                endConnectionNode.IsVisible = v.IsEndConnectionVisible;
                // The start/end tabs need the InitTabs flag, the start/end flag and their
                // sheathing side; the totally free tabs below need only their sheathing side.
                freeStartEndInnerTab.IsVisible = isVisibleTreeOrTab && v.IsStartEndConnectionVisible && v.IsInnerSheathingVisible;
                freeStartEndOuterTab.IsVisible = isVisibleTreeOrTab && v.IsStartEndConnectionVisible && v.IsOuterSheathingVisible;
                totallyFreeEndInnerTabProvider.IsVisible = v.IsInnerSheathingVisible;
                totallyFreeEndOuterTabProvider.IsVisible = v.IsOuterSheathingVisible;

                //tTabs
                tConnectionTabProvider.IsModification = isModification;
                // The T node is gated like the L and V nodes; its single tab has no visibility
                // rule of its own.
                tConnectionNode.IsVisible = isVisibleTreeOrTab && v.IsTConnectionVisible;
            };
        }

        /// <summary>
        /// Refreshes tab images by reflection. For every tab of every node, it looks up a public
        /// method named RefreshTabImages and, if one exists, invokes it with the configuration as
        /// the only argument. Sender and event arguments are ignored, so any property change on the
        /// configuration refreshes every tab. Errors are swallowed per tab, so one failing tab does
        /// not stop the others; the outer catch covers failures while walking TreeNodes.
        /// </summary>
        private void SettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                foreach (var treeViewNode in TreeNodes)
                {
                    foreach (var tab in treeViewNode.TabsProvider)
                    {
                        try
                        {
                            // Type.GetMethod(string) finds public methods only and throws
                            // AmbiguousMatchException if the name is overloaded; that exception
                            // ends up in the per-tab catch. Tabs without the method are skipped.
                            var method = tab.GetType().GetMethod("RefreshTabImages");
                            if (method != null)
                            {
                                // Exact type comparison: unlike the pattern switch in InitTabs, a
                                // configuration of a subclass of either view model gets no
                                // refresh. A null configuration compares false through the
                                // null-conditional operator.
                                if (EffectiveConfigurationVm?.GetType() == typeof(PartConfigurationVM) || EffectiveConfigurationVm?.GetType() == typeof(SheathingConfigurationVM))
                                {
                                    // The argument array holds one element, so a RefreshTabImages
                                    // with a different parameter count throws
                                    // TargetParameterCountException, which the per-tab catch
                                    // absorbs.
                                    method.Invoke(tab, new Object[]
                                { EffectiveConfigurationVm });
                                }
                            }
                        }
                        catch
                        {
                            //not do anything
                        }

                    }
                }
            }
            catch
            {
                // not do anything
            }
        }
    }
}
