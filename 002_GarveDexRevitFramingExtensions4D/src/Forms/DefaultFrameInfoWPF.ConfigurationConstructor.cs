/*
 * Builds the whole settings tree of the default frame configuration window from a
 * DefaultFrameInfo, the Revit document and the beam type caches. Each settings area gets its own
 * view models or managers, which create their rule parameters and have change handlers attached.
 * These are then grouped into twelve named tabs in _treeTabs: common settings, wall framing,
 * opening framing, the L, F, V and T connections, ridge, nogging, vertical nogging, brace and cut
 * openings. Several visibility choices read the global frame host type and the OPEN_ALL_TREE
 * setting. The last steps replay change handlers and refresh data, so they need every view model
 * to exist already.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Collections.ObjectModel;
using GarveDex.Wpf.Extensions.EventsHandlers;
using System.ComponentModel;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.CollectionExtensions;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Wpf.Extensions.ObservableCollections;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using GarveDex.Revit.Extentions.Common.Serializations.RuleParameters;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// The chained constructor runs before this body, with the host type and the wall frame's
        /// filter. _typesFilter and _eventAggregator are read throughout this body but never
        /// assigned in it.
        /// </summary>
        public DefaultFrameInfoWPF(DefaultFrameInfo defaultsFrameInfo, Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails, MainWindow mainWindow, FrameHostType ft, ConfigurationType ct, Action<ConfigurationType, StructuralMaterialType> refreshControls) : this(ft, defaultsFrameInfo.DefaultWallFrame.Filter)
        {
            // Read once and handed to every join, nogging and bracing view model below, except the
            // cut opening noggings.
            var enableFormulasForWoodElements=defaultsFrameInfo.DefaultWallFrame.ToolsSettings.EnableFormulasForWoodElements;

            // Kept for later calls that take a configuration type and a structural material type;
            // this constructor never invokes it.
            _refreshControls = refreshControls;

            _formWindow = mainWindow;
            _doc = doc;
            _defaultsFrameInfo = defaultsFrameInfo;

            // The vertical stud rule parameters must exist before the handler wiring and the
            // "ruleStudSpacingVM" lookup below, because both read RuleParameters.
            _defaultsFrameInfo.DefaultVerticalStudsInfo.CreateRuleParameters(doc, "", "", beamCache, _typesFilter, ct, _eventAggregator,KingSimpleAndCustomVm.GetNonExistingElementBelongs(), false);
            _defaultsFrameInfo.DefaultWallOffsetsInfo.CreateRuleParameters(_defaultsFrameInfo.DefaultWallFrame.ToolsSettings,doc, "", "");


            // The common info parameters are created here because the loop further down appends
            // the offset parameters to this collection.
            _defaultsFrameInfo.DefaultWallCommonInfo.CreateRuleParameters(doc, "", "");

            // Read from global state rather than taken from the ct argument. It is passed to the
            // tree info, the tool settings, the plate, ridge and nogging builders.
            var structuralMaterialType = GLOBAL_STATE.GetCurrentStructuralMaterialType();

            // Takes the host type from GLOBAL_STATE, not from the ft argument, so tab names and
            // images follow the global state.
            treeInfo = new TreeNodesInfoVM(GLOBAL_STATE.FRAME_HOST_TYPE, structuralMaterialType);

            // With weak events, the handler is wrapped by MakeWeakSpecial and given a lambda that
            // unsubscribes it from RuleParameters.PropertyChanged. Any exception during the
            // wrapping is swallowed, leaving the stud parameters without a handler. Without weak
            // events, the handler is stored directly on the stud info.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                try
                {
                    _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.SetPropertyChangedEventHandler(
                   new PropertyChangedEventHandler(VerticalStudPropertyChanged).MakeWeakSpecial(h => _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.PropertyChanged -= h));
                }
                catch
                {

                }
               
            }
            else
            {
                _defaultsFrameInfo.DefaultVerticalStudsInfo.PropertyChangedHandler = new PropertyChangedEventHandler(VerticalStudPropertyChanged);
            }

            try
            {
                // First throws when no parameter has this name, and a ValueObject that is not a
                // VerticalSpacingVM gives a null val. Either failure lands in the empty catch, so
                // construction goes on without this step.
                var RuleStudSpacingVM = _defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First(x => x.Name == "ruleStudSpacingVM");

                var val = RuleStudSpacingVM.ValueObject as VerticalSpacingVM;
                // Hides the free-both-ends option, then copies the spacing type enum's name into
                // ValueString so the string form matches the object.
                val.FreeBothEndsVisible = false;

                RuleStudSpacingVM.ValueString = val.StudSpacingType.ToString();
                // Calls the handler by hand with null args so the dependent stud settings update
                // once at startup, before the user changes anything.
                VerticalStudPropertyChanged(RuleStudSpacingVM, null);
            }
            catch
            {

            }

            // Tabs are added in a fixed order below, and that insertion order is the order of the
            // twelve top-level tree nodes.
            _treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // Appends each offset rule parameter to the common info's collection. This runs after
            // the offsets were built at the top of the constructor and before their second
            // CreateRuleParameters call further down.
            foreach (var item in _defaultsFrameInfo.DefaultWallOffsetsInfo.RuleParameters)
            {
                _defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters.Add(item);
            }



            // Built, given rule parameters, then given a handler, in that order, so the handler is
            // attached only after the parameters exist.
            CommonSettingsVm = new CommonFramingSettingsVM(_defaultsFrameInfo.DefaultCommonFramingSettings, _typesFilter, ct);
            CommonSettingsVm.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
            CommonSettingsVm.PropertyChangedHandler = new PropertyChangedEventHandler(PropertyChanged);

            // One tool settings object, filled with the instance fields of the wall frame
            // defaults, is shared by both the instance and the type tool settings view models.
            var toolSettings = ToolSettings.GetConfig(null);
            var toolSettingsDefault = _defaultsFrameInfo.DefaultWallFrame.ToolsSettings;
            toolSettings.SetInstanceParameterFields(toolSettingsDefault);

            instanceToolSettingsVM = new InstanceToolSettingsVM(toolSettings, ct);
            // Changes in instance tool settings are forwarded to the wall offsets info. The
            // handler is attached before CreateRuleParameters runs.
            instanceToolSettingsVM.PropertyChangedHandler += new PropertyChangedEventHandler(_defaultsFrameInfo.DefaultWallOffsetsInfo.ToolSettingsPropertyChanged);
            instanceToolSettingsVM.CreateRuleParameters(doc, structuralMaterialType);

            // ShowHideTypesFilterTab is passed as a callback, and type lookups by id are routed to
            // ToolSettingsFindTypeByIdChanged.
            typeToolSettingsVM = new TypeToolSettingsVM(toolSettings, doc, ShowHideTypesFilterTab);
            typeToolSettingsVM.PropertyChangedHandler += new PropertyChangedEventHandler(ToolSettingsFindTypeByIdChanged);
            typeToolSettingsVM.CreateRuleParameters(doc, structuralMaterialType, false);

            _configurationsFilter= GarveDex.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters.FrameConfigurationsFilterVm.Get();

            // The lambda captures beamCache and globalDetails, so refreshing the combo boxes later
            // uses the caches given to this constructor. The tab is visible when the tool settings
            // activate the types filter or OPEN_ALL_TREE is on.
            _filterTypesVm = new FilterTypesVm(_typesFilter, () => RefreshTypesFilterInComboboxes(beamCache, globalDetails)) { IsVisible = toolSettings.ActivateTypesFilter  || GLOBAL_SETTINGS.OPEN_ALL_TREE };
            _filterTypesVm.CreateCustomJoinRuleParameters(doc, beamCache, false);

            // The group name is localized, with the English text as fallback, and holds a single
            // rule parameter named "MarksParameter".
            MarksVm marksVm = new MarksVm()
            {
                GroupName = Localization.GetString("globalCaptionElementsMarkDefinitions", "Elements Mark Definitions"),
                IsVisible = true,
                RuleParameters = new ObservableCollection<RuleParameter>()
                {
                    new RuleParameter(){Name="MarksParameter"},
                }

            };

            // Insertion order here sets the display order of the six common settings providers.
            ObservableCollectionEx<IRuleParameterExtendedProvider> commonGroup = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            commonGroup.Add(CommonSettingsVm);
            commonGroup.Add(_filterTypesVm);            
            commonGroup.Add(instanceToolSettingsVM);
            commonGroup.Add(marksVm);
            commonGroup.Add(typeToolSettingsVM);
            commonGroup.Add(_configurationsFilter);

            var commonSettingsTabName = treeInfo.CommonSettings.DisplayName;
            // Every tab is built with Visibility.Collapsed as its last argument and then gets its
            // image resource from the matching tree info node.
            NameIRuleParameterProviderExtended tabCommonSettingsTabName = new NameIRuleParameterProviderExtended(commonSettingsTabName, commonGroup, "CommonSettings", System.Windows.Visibility.Collapsed);
            tabCommonSettingsTabName.ImageResourceName = treeInfo.CommonSettings.ResourceImage;
            _treeTabs.Add(tabCommonSettingsTabName);
            

            ObservableCollectionEx<IRuleParameterExtendedProvider> commonGroupWallFraming = new ObservableCollectionEx<IRuleParameterExtendedProvider>();

            // Receives the same formula flag as enableFormulasForWoodElements, read through
            // toolSettingsDefault, and null as its last argument.
            _plateVmsManager = new PlateVmsManager(doc, _defaultsFrameInfo, _eventAggregator, toolSettingsDefault.EnableFormulasForWoodElements, null);

            _plateVmsManager.Create(beamCache, ct, structuralMaterialType, _typesFilter);

            commonGroupWallFraming.Add(_defaultsFrameInfo.DefaultVerticalStudsInfo);

            // Plate tabs sit between the vertical studs and the wall offsets in the wall framing
            // group.
            commonGroupWallFraming.AddRange(_plateVmsManager.GetTabs());

            commonGroupWallFraming.Add(_defaultsFrameInfo.DefaultWallOffsetsInfo);

            var wallFramingTabName = treeInfo.WallFraming.DisplayName;
            NameIRuleParameterProviderExtended tabWallFramingname = new NameIRuleParameterProviderExtended(wallFramingTabName, commonGroupWallFraming , "WallFraming", System.Windows.Visibility.Collapsed);
            tabWallFramingname.ImageResourceName = treeInfo.WallFraming.ResourceImage;
            _treeTabs.Add(tabWallFramingname);


            ObservableCollectionEx<IRuleParameterExtendedProvider> commonGroupOpeningFraming = new ObservableCollectionEx<IRuleParameterExtendedProvider>();

            // Window framing and the window-window join are hidden on floors unless OPEN_ALL_TREE
            // is on. Door framing and the door-window join show only for FrameHostType.WallFrame.
            // For example, a floor host with OPEN_ALL_TREE off shows only "OpeningFraming" of
            // these five entries.
            var visibleWindowFraming = GLOBAL_SETTINGS.OPEN_ALL_TREE || !GLOBAL_STATE.IsFloor();
            var visibleWindowAndDoorWindowJoin = GLOBAL_SETTINGS.OPEN_ALL_TREE || !GLOBAL_STATE.IsFloor();
            bool visibleDoorFraming= GLOBAL_SETTINGS.OPEN_ALL_TREE || GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame;
            commonGroupOpeningFraming.Add(new CommWindowWidthTab("WindowFraming", visibleWindowFraming));
            commonGroupOpeningFraming.Add(new CommWindowWidthTab("DoorFraming", visibleDoorFraming));
            commonGroupOpeningFraming.Add(new CommWindowWidthTab("OpeningFraming", true));
            commonGroupOpeningFraming.Add(new CommWindowWidthTab("WindowWindowJoin", visibleWindowAndDoorWindowJoin));
            commonGroupOpeningFraming.Add(new CommWindowWidthTab("DoorWindowJoin", visibleDoorFraming));

            var openingFramingTabName = treeInfo.OpeningFraming.DisplayName;
            NameIRuleParameterProviderExtended tabOpeningFramingname = new NameIRuleParameterProviderExtended(openingFramingTabName, commonGroupOpeningFraming, "OpeningFraming", System.Windows.Visibility.Collapsed);
            tabOpeningFramingname.ImageResourceName = treeInfo.OpeningFraming.ResourceImage;

            // The common opening configuration goes in at index 0, ahead of the five opening
            // entries. Both arguments use as-casts, so a controller or frame info of another type
            // arrives as null.
            if (CommonOpeningConfigurationManager.EnableCommonOpeningConfigurations)
            {
                _commonOpeningConfigTab = new CommonOpeningConfigurationVM(_formWindow.ConfigController as MultiConfigController, defaultsFrameInfo as FrameConfigurationInfo);
                _commonOpeningConfigTab.Create();
                tabOpeningFramingname.RuleParamProvider.Insert(0, _commonOpeningConfigTab);
            }
            
            _treeTabs.Add(tabOpeningFramingname);


            FreeJoinsManager = new FJoinsVmManager();

            // Four view models are built, one for each of WallJoinType F, FTS, FS and FE. Each
            // creates its rule parameters with the common framing config type.
            FJoinInfoWPF freeFJoinVm = new FJoinInfoWPF(WallJoinType.F, _typesFilter, enableFormulasForWoodElements,_eventAggregator);
            freeFJoinVm.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);

            FJoinInfoWPF freeFTSJoinVm = new FJoinInfoWPF(WallJoinType.FTS, _typesFilter, enableFormulasForWoodElements, _eventAggregator);
            freeFTSJoinVm.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);


            FJoinInfoWPF freeFSJoinVm = new FJoinInfoWPF(WallJoinType.FS, _typesFilter, enableFormulasForWoodElements, _eventAggregator);
            freeFSJoinVm.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);

            FJoinInfoWPF freeFEdgeBeamJoinVm = new FJoinInfoWPF(WallJoinType.FE, _typesFilter, enableFormulasForWoodElements, _eventAggregator);
            freeFEdgeBeamJoinVm.CreateRuleParameters(_defaultsFrameInfo, doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);

            // The manager holds them in F, FTS, FS, FE order, while the F connection tab below
            // lists FTS first.
            FreeJoinsManager.Add(freeFJoinVm);
            FreeJoinsManager.Add(freeFTSJoinVm);
            FreeJoinsManager.Add(freeFSJoinVm);
            FreeJoinsManager.Add(freeFEdgeBeamJoinVm);

            // Outside wall frames, and with OPEN_ALL_TREE off, the FS and FE join view models are
            // hidden. F and FTS stay visible.
            if(GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame && !GLOBAL_SETTINGS.OPEN_ALL_TREE)
            {
                freeFSJoinVm.IsVisible = false;
                freeFEdgeBeamJoinVm.IsVisible = false;
            }


            // The offsets info gets a second CreateRuleParameters call, this time with four spaces
            // as the last text argument. It runs after its earlier parameters were appended to the
            // common info.
            _defaultsFrameInfo.DefaultWallOffsetsInfo.CreateRuleParameters(_defaultsFrameInfo.DefaultWallFrame.ToolsSettings, doc, "", "    ");



            // The L manager builds its own tabs from the wall frame's L connection configurations.
            // GetTabs is wrapped in a new collection for the tab.
            LJoinsManager = new LJoinsVmManager(_defaultsFrameInfo,_defaultsFrameInfo.DefaultWallFrame.LConnectionConfigurations,_typesFilter, enableFormulasForWoodElements, _eventAggregator,beamCache,doc);

            var LTabName = treeInfo.LConnection.DisplayName;
            NameIRuleParameterProviderExtended LTab = new NameIRuleParameterProviderExtended(LTabName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(LJoinsManager.GetTabs()), "LConnection", System.Windows.Visibility.Collapsed);
            LTab.ImageResourceName = treeInfo.LConnection.ResourceImage;
            _treeTabs.Add(LTab);


            var FTabName = treeInfo.FConnection.DisplayName;

            var commonGroupFConnection = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            commonGroupFConnection.Add(freeFTSJoinVm);
            commonGroupFConnection.Add(freeFJoinVm);
            commonGroupFConnection.Add(freeFSJoinVm);
            commonGroupFConnection.Add(freeFEdgeBeamJoinVm);

            NameIRuleParameterProviderExtended FTab = new NameIRuleParameterProviderExtended(FTabName, commonGroupFConnection, "FConnection", System.Windows.Visibility.Collapsed);
            FTab.ImageResourceName = treeInfo.FConnection.ResourceImage;
            _treeTabs.Add(FTab);


            VJoinsManager = new VJoinsVmManager(_defaultsFrameInfo, _defaultsFrameInfo.DefaultWallFrame.VConnectionConfigurations, _typesFilter, enableFormulasForWoodElements, _eventAggregator, beamCache,doc);

            var VTabName = treeInfo.VConnection.DisplayName;
            NameIRuleParameterProviderExtended VTab = new NameIRuleParameterProviderExtended(VTabName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(VJoinsManager.GetTabs()), "VConnection", System.Windows.Visibility.Collapsed);
            VTab.ImageResourceName = treeInfo.VConnection.ResourceImage;
            _treeTabs.Add(VTab);

            TJoinsManager = new TJoinsVmManager(_defaultsFrameInfo, _defaultsFrameInfo.DefaultWallFrame.TConnectionConfiguration, _typesFilter, enableFormulasForWoodElements, _eventAggregator, beamCache,doc);
            // The second manager is built for WallJoinType.FTI from the FT connection
            // configuration. Both managers feed the single T connection tab, with the T tabs added
            // before the FT tabs.
            FreeTJoinsManager = new FTJoinsVmManagerWithWallTypes(_defaultsFrameInfo, _defaultsFrameInfo.DefaultWallFrame.FTConnectionConfiguration, _typesFilter, enableFormulasForWoodElements, _eventAggregator, beamCache,doc, WallJoinType.FTI);
   
            var commonTTabName = treeInfo.TConnection.DisplayName;

            var commonGroupTConnection = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            commonGroupTConnection.Add(TJoinsManager.GetTabs());
            commonGroupTConnection.Add(FreeTJoinsManager.GetTabs());



            NameIRuleParameterProviderExtended tabWallFramingTab = new NameIRuleParameterProviderExtended(commonTTabName, commonGroupTConnection, "TConnection", System.Windows.Visibility.Collapsed);
            tabWallFramingTab.ImageResourceName = treeInfo.TConnection.ResourceImage;
            _treeTabs.Add(tabWallFramingTab);


            // The ridge manager is built from RidgeSettings with null as its last argument. Its
            // GetTabs result is passed directly as the ridge tab's provider group.
            _ridgeVmsManager = new RidgeVmsManager(_doc, _defaultsFrameInfo.RidgeSettings, _eventAggregator, null);
            _ridgeVmsManager.Create(beamCache, ct, structuralMaterialType, _typesFilter);

            var ridgeTabName = treeInfo.Ridge.DisplayName;
            NameIRuleParameterProviderExtended tabRidgeTab = new NameIRuleParameterProviderExtended(ridgeTabName, _ridgeVmsManager.GetTabs(), "Ridge", System.Windows.Visibility.Collapsed);
            tabRidgeTab.ImageResourceName = treeInfo.Ridge.ResourceImage;
            _treeTabs.Add(tabRidgeTab);


            StandartNoggingsManager= new NoggingInfoVmsManager();

            

            // Each nogging manager numbers its view models from 1 in configuration order, and i is
            // reset before each loop. For example, three long nogging entries get 1, 2 and 3.
            int i = 1;

            foreach (var item in _defaultsFrameInfo.NoggingsConfiguration.Noggings)
            {
                StandartNoggingsManager.Add(NoggingVmFactory.CreateStandard(item, ct, TypeOfNogging.LongNogging, i++,
                    _typesFilter, enableFormulasForWoodElements, doc, _eventAggregator, KingSimpleAndCustomVm.GetNonExistingElementBelongs()));


            }

            // Rule parameters are created only after all nogging view models have been added to
            // the manager.
            StandartNoggingsManager.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType,structuralMaterialType);


            VerticalNoggingsManager = new NoggingInfoVmsManager();

           

            i = 1;
            foreach (var item in _defaultsFrameInfo.VerticalNoggingsConfiguration.Noggings)
            {
                VerticalNoggingsManager.Add(NoggingVmFactory.CreateStandard(item, ct, TypeOfNogging.VerticalNogging, i++,
                    _typesFilter, enableFormulasForWoodElements, doc, _eventAggregator, KingSimpleAndCustomVm.GetNonExistingElementBelongs()));
            }

            VerticalNoggingsManager.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType, structuralMaterialType);

            var noggingGroup = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            noggingGroup.AddRange(StandartNoggingsManager.ViewModels);


            var noggingTab = treeInfo.Nogging.DisplayName;
            NameIRuleParameterProviderExtended _noggingTab = new NameIRuleParameterProviderExtended(noggingTab, noggingGroup, "Nogging", System.Windows.Visibility.Collapsed);
            // Links the standard nogging manager to its tree node and the frame info once the tab
            // exists.
            StandartNoggingsManager.SetTreeNode(_noggingTab, _defaultsFrameInfo);
            _noggingTab.ImageResourceName = treeInfo.Nogging.ResourceImage;
            _treeTabs.Add(_noggingTab);

            VerticalFreeNoggingsManager= new NoggingInfoVmsManager();
            // Only the first vertical free nogging entry is used, or the default value when the
            // list is empty, always with index 1.
            VerticalFreeNoggingsManager.Add(NoggingVmFactory.CreateStandard(_defaultsFrameInfo.VerticalFreeNoggingsConfiguration.Noggings.FirstOrDefault(), ct, TypeOfNogging.VerticalFreeNogging, 1,
                _typesFilter, enableFormulasForWoodElements, doc, _eventAggregator, KingSimpleAndCustomVm.GetNonExistingElementBelongs()));
            VerticalFreeNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct, structuralMaterialType);

            // Vertical noggings come first in the vertical tab, followed by the single free
            // vertical nogging.
            var VerticalNoggingGroup = new ObservableCollectionEx<IRuleParameterExtendedProvider>(VerticalNoggingsManager.ViewModels);
            VerticalNoggingGroup.AddRange(VerticalFreeNoggingsManager.ViewModels);




            var verticalNoggingTab = treeInfo.VerticalNogging.DisplayName;
            NameIRuleParameterProviderExtended _verticalNoggingTab = new NameIRuleParameterProviderExtended(verticalNoggingTab, VerticalNoggingGroup, "VerticalNogging", System.Windows.Visibility.Collapsed);
            VerticalNoggingsManager.SetTreeNode(_verticalNoggingTab, _defaultsFrameInfo);
            _verticalNoggingTab.ImageResourceName = treeInfo.VerticalNogging.ResourceImage;
            _treeTabs.Add(_verticalNoggingTab);


            // Normal and corner bracing share the BracingInfoVM class but are built from separate
            // configurations. The group settings use FormShowReason.ModifyTypeConfiguration.
            _bracingInfoVM = new BracingInfoVM(_defaultsFrameInfo.DefaultBracingInfo, _typesFilter, ct, enableFormulasForWoodElements);
            _bracingInfoVM.CreateRuleParameters(doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);

            _bracingCornerInfoVM = new BracingInfoVM(_defaultsFrameInfo.DefaultCornerBracingInfo, _typesFilter, ct, enableFormulasForWoodElements);
            _bracingCornerInfoVM.CreateRuleParameters(doc, beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);


            _bracingGroupInfoVM = new BraceGroupSettingsVM(_defaultsFrameInfo.DefaultBracingGroupSettings, FormShowReason.ModifyTypeConfiguration, _typesFilter, ct, enableFormulasForWoodElements);
            _bracingGroupInfoVM.CreateRuleParameters(doc, "", beamCache,_defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);


            var tabName = treeInfo.Brace.DisplayName;

            var braceTabProviders = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            braceTabProviders.Add(_bracingInfoVM);
            braceTabProviders.Add(_bracingCornerInfoVM);
            braceTabProviders.Add(_bracingGroupInfoVM);


            NameIRuleParameterProviderExtended _bracingTab = new NameIRuleParameterProviderExtended(tabName, braceTabProviders, "Brace", System.Windows.Visibility.Collapsed);
            _bracingTab.ImageResourceName = treeInfo.Brace.ResourceImage;
            _treeTabs.Add(_bracingTab);


            CutOpeningNoggingsManager = new NoggingInfoVmsManager();
            i = 1;

            foreach (var item in _defaultsFrameInfo.CutOpeningsConfiguration.Noggings)
            {
                // Cut opening noggings always pass false for the formula flag, whatever
                // enableFormulasForWoodElements holds.
                CutOpeningNoggingsManager.Add(NoggingVmFactory.CreateStandard(item, ct, TypeOfNogging.CutOpeningsNogging, i++,
                    _typesFilter, false, doc, _eventAggregator, KingSimpleAndCustomVm.GetNonExistingElementBelongs()));
            }

            CutOpeningNoggingsManager.CreateRuleParameters(doc, "", beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType,structuralMaterialType);

            ObservableCollectionEx<IRuleParameterExtendedProvider> commonNoggingBracingGroup = new ObservableCollectionEx<IRuleParameterExtendedProvider>();            
            commonNoggingBracingGroup.AddRange(CutOpeningNoggingsManager.ViewModels);

            var cutOpeningTabName = treeInfo.CutOpenings.DisplayName;
            NameIRuleParameterProviderExtended CutOpeningTab = new NameIRuleParameterProviderExtended(cutOpeningTabName, commonNoggingBracingGroup, "CutOpenings", System.Windows.Visibility.Collapsed);
            CutOpeningTab.ImageResourceName = treeInfo.CutOpenings.ResourceImage;
            _treeTabs.Add(CutOpeningTab);


            // Replays the plate and stud "UseForAllFramingElements" parameters through
            // PropertyChangedMy with an empty property name, so their effects reach every view
            // model built above. This must come after all tabs are constructed.
            CommonSettingsVm.PropertyChangedMy(commonSettingsVM.VerticalAndHorizontalElementsRules.GroupParameters.FindParameter("UseForAllFramingElementsPlate"), new PropertyChangedEventArgs(string.Empty));
            CommonSettingsVm.PropertyChangedMy(commonSettingsVM.VerticalAndHorizontalElementsRules.GroupParameters.FindParameter("UseForAllFramingElementsStud"), new PropertyChangedEventArgs(string.Empty));
            RefreshData();
            // Reinitializes the window for the config type held by the common settings base, not
            // for the ct argument.
            ReInitByConfigurationType(CommonSettingsVm.Base.ConfigType);

            ReTriggerBeamTypesEndSegment();

            // Turns off the symbolic preview on every tab's provider, then lets each tab set its
            // vertical list view items.
            _treeTabs.ForEachExt(tab => tab.RuleParamProvider.IsSymbolicPreviewVisible = false);
            _treeTabs.ForEachExt(tab =>  tab.SetVerticalListViewItems());
        }

       

       
    }

}
