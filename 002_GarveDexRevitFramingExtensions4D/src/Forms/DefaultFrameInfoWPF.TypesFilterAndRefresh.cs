/*
 * Partial class of a WPF defaults form that builds the tree of settings tabs for framing
 * configurations and keeps the type pickers in step with the current project. Three constructors
 * each fill _treeTabs with one kind of tab: single-opening framing, joined-opening framing, or a
 * Drawing WorkShop tab. The private helpers share _formWindow, _doc, _treeTabs and _filterTypesVm.
 * They re-check which configured types exist in the project, show or hide the types filter tab,
 * gate the Cancel button while the find-types-by-id toggle changes, and re-raise property changes
 * so that dependent nogging and bracing parameters recompute.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.CollectionExtensions;
using GarveDex.ElementUtils.Utils;
using GarveDex.Wpf.Extensions.ObservableCollections;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;


namespace GarveDex.Revit.FramingExtensions4D.Forms {
    public partial class DefaultFrameInfoWPF {

        /// <summary>
        /// Collects every CommonTypeInfoBase property of the current configuration and marks each
        /// one not found. Entries that kept an OriginallyNotFoundInProject record get their
        /// identity copied back from it. Only after that does it run validation, rebind the view,
        /// show the invalid-type warning, refresh the config controls and notify listeners, so
        /// every later step sees the reset state.
        /// </summary>
        private void RefreshTypesFilterInComboboxes(BeamTypesCahce beamCache, BeamTypesCahce globalDetails) {
            var missingsInAllTypeGroups = ReflectionUtilsFramingMissingTypesReport<CommonTypeInfoBase>
                .FindPropertiesOfType<CommonTypeInfoBase>(_formWindow.CurrentConfiguration);

            // Clears the found flag on every collected entry before anything is matched again.
            missingsInAllTypeGroups.ForEach((x => x.IsTypeFoundInCurrentProject = false));

            // Restores UID, family name and type name from the stored record. The found flag is
            // cleared again, so a restored entry also starts out as not found.
            missingsInAllTypeGroups.Where(x => x.OriginallyNotFoundInProject != null).ForEachExt(x => {
                x.TypeUID = x.OriginallyNotFoundInProject.TypeUID;
                x.TypeFamilyName = x.OriginallyNotFoundInProject.TypeFamilyName;
                x.TypeName = x.OriginallyNotFoundInProject.TypeName;
                x.IsTypeFoundInCurrentProject = false;
            });


            // IsValid is recomputed against both caches passed in, so a caller chooses which beam
            // and detail caches count as the project's types.
            _formWindow.CurrentConfiguration.IsValid =
                _formWindow.CurrentConfiguration.IsAllTypesValid(_doc, beamCache, globalDetails);
            _formWindow.BindConfigurationToView(_formWindow.CurrentConfiguration);
            _formWindow.ShowWariningLabelIfConfigHasInvalidTypes(_formWindow.CurrentConfiguration);
            // The config controller is optional; its controls are refreshed only when one is
            // attached.
            if (_formWindow._ConfigController != null) {
                _formWindow._ConfigController.SetConfigurationControls();
            }

            // Subscribers are told only after the view has been rebound and the warning updated.
            _formWindow.ConfigurationChanged?.Invoke(_formWindow.CurrentConfiguration);
        }

        /// <summary>
        /// Does nothing when no types filter view model exists. Otherwise it records the visibility
        /// in GLOBAL_SETTINGS and picks the CommonSettings tab, falling back to WallFraming. It
        /// then re-announces that tab's parameters and, for CommonSettings only, persists and
        /// reapplies tool settings before refreshing types. Finally it selects the first list item
        /// and the TypeToolSettingsVM tab.
        /// </summary>
        private void ShowHideTypesFilterTab(bool show) {
            if (_filterTypesVm != null) {
                _filterTypesVm.IsVisible = show;

                GLOBAL_SETTINGS.ActivateTypesFilter = show;
                var p = _treeTabs.FirstOrDefault(x => x.TAG == "CommonSettings");

                if (p == null) {
                    p = _treeTabs.FirstOrDefault(x => x.TAG == "WallFraming");
                }

                if (p != null && p.RuleParamProvider != null) {
                    p.RuleParamProvider.TriggerCollectionChangedEvent();
                    if (p.TAG == "CommonSettings") {
                        // Order matters here: settings are read from the rule parameters and
                        // persisted first. Next, instance parameter fields are copied from the
                        // default wall frame's tool settings. The result is pushed to static
                        // fields, and the type refresh runs last against the global caches.
                        typeToolSettingsVM.UpdateFromRuleParameters(_doc);
                        typeToolSettingsVM.Base.Persist();
                        var tsDefault = ToolSettings.GetConfig(null);
                        var ts = _defaultsFrameInfo.DefaultWallFrame.ToolsSettings;
                        tsDefault.SetInstanceParameterFields(ts);
                        typeToolSettingsVM.Base.SetSettingsToStaticFields(_doc);
                        RefreshTypesFilterInComboboxes(GLOBAL_SETTINGS.GlobalBeamsCache,
                            GLOBAL_SETTINGS.GlobalDetailsStatic);
                    }

                    _formWindow.listBox.SelectedIndex = 0;
                    // FindIndex yields -1 when the provider holds no TypeToolSettingsVM, and that
                    // value goes to SelectedIndex as it is.
                    _formWindow.tc.SelectedIndex = p.RuleParamProvider.ToList()
                        .FindIndex(x => x is TypeToolSettingsVM);
                }
            }
        }

        /// <summary>
        /// Reacts only to changes of the "ruleFindTypesById" parameter; any exception is swallowed.
        /// Cancel ends up enabled only when both the toggle and the forced global flag are false.
        /// Toggle true disables it; toggle false with forced true disables it; toggle false with
        /// forced false enables it.
        /// </summary>
        private void ToolSettingsFindTypeByIdChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs) {
            try {
                if (sender is RP.RuleParameterExtended prToggle) {
                    if (prToggle.Name == "ruleFindTypesById") {
                        bool forcedSelection = GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID;
                        bool toggleValue = prToggle.GetValueBoolean();
                        // True only when the toggle is being switched off while
                        // GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID still forces it on.
                        bool goingToUnstuckTheToggle = (forcedSelection != toggleValue) && (toggleValue == false);
                        if (toggleValue) {
                            _formWindow.buttonCancel.IsEnabled = toggleValue == false;
                        }
                        else if (goingToUnstuckTheToggle) {
                            _formWindow.buttonCancel.IsEnabled = false;
                        }
                        else {
                            _formWindow.buttonCancel.IsEnabled = true;
                        }
                    }
                }
            }
            catch {
                // ignored
            }
        }

        /// <summary>
        /// Re-raises change notifications so that views bound to the insert rules re-evaluate. The
        /// two try blocks are separate, so a failure among the nogging managers does not stop the
        /// bracing refresh. Within a block, though, a failure skips the remaining calls.
        /// </summary>
        private void RefreshData() {
            try {
                StandartNoggingsManager.RaisePropertyChanged("insertNoggings_Rule");
                VerticalNoggingsManager.RaisePropertyChanged("insertNoggings_Rule");
                // Only the free vertical nogging manager is null-checked; a null in any of the
                // other three throws and is caught.
                VerticalFreeNoggingsManager?.RaisePropertyChanged("insertNoggings_Rule");
                CutOpeningNoggingsManager.RaisePropertyChanged("insertNoggings_Rule");
            }
            catch { /*Not importhant*/
            }

            try {
                // FirstOrDefault passes null when no parameter has the name. The beam-type
                // parameter name is the view model's group name followed by "ruleBeamType".
                _bracingInfoVM.PropertyChangedMy(
                    _bracingInfoVM.RuleParameters.FirstOrDefault(x => x.Name == "insertBracing_Rule"), null);
                _bracingInfoVM.PropertyChangedMy(
                    _bracingInfoVM.RuleParameters.FirstOrDefault(x =>
                        x.Name == _bracingInfoVM._base.GroupName + "ruleBeamType"), null);
                _bracingCornerInfoVM.PropertyChangedMy(
                    _bracingCornerInfoVM.RuleParameters.FirstOrDefault(x => x.Name == "insertBracing_Rule"), null);
                _bracingCornerInfoVM.PropertyChangedMy(
                    _bracingCornerInfoVM.RuleParameters.FirstOrDefault(x =>
                        x.Name == _bracingCornerInfoVM._base.GroupName + "ruleBeamType"), null);
            }
            catch { /*Not importhant*/
            }
        }


        /// <summary>
        /// Always null; the workshop constructor passes it to the chained constructor, which leaves
        /// that form without a types filter.
        /// </summary>
        public static TypesFilter GetEmptyTypesFilter() => null;

        /// <summary>
        /// Builds a form for one wall opening type. The chained constructor has already run, and
        /// its fields are read here. Rule parameters are created on the opening config and on a new
        /// OpeningVmsManager. Their tabs are wrapped in one tree tab whose tag, name and image
        /// follow the opening type. Configuration-type setup runs last.
        /// </summary>
        public DefaultFrameInfoWPF(WallOpeningType openingType, TypesFilter typesFilter, bool extendEndsEnabled
            , DefaultFrameInfo defaultsFrameInfo, FrameInfoOpeningConfig openingConfig
            , Autodesk.Revit.DB.Document doc, BeamTypesCahce beamCache, MainWindow mainWindow
            , FrameHostType ft
            , ConfigurationType ct, Autodesk.Revit.DB.Structure.StructuralMaterialType mt) : this(ft, typesFilter) {
            bool isDoor = WallOpeningType.Door == openingType;
            _openingConfig = openingConfig;
            _formWindow = mainWindow;
            this._doc = doc;
            _defaultsFrameInfo = defaultsFrameInfo;
            // The tree node info is always built for a wall frame host, whatever ft is.
            treeInfo = new TreeNodesInfoVM(FrameHostType.WallFrame, mt);
            openingConfig.CreateRuleParameters(doc, "", "    ", ct, mt);
            _treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            _openingVmsManager = new OpeningVmsManager(_typesFilter, extendEndsEnabled, _eventAggregator, _formWindow);
            _openingVmsManager.CreateRuleParameters(openingConfig, doc, beamCache, ct, mt, isDoor, false);
            var openingFrameTab = new NameIRuleParameterProviderExtended(treeInfo.OpeningFraming.DisplayName
                , _openingVmsManager.GetTabs(), "OpeningFraming"
                , System.Windows.Visibility.Collapsed);
            // Any other opening type keeps the "OpeningFraming" tag and name, and gets no image
            // set here.
            if (openingType == WallOpeningType.SystemOpening) {
                openingFrameTab.ImageResourceName = treeInfo.OpeningFraming.ResourceImage;
            }
            else if (openingType == WallOpeningType.Door) {
                openingFrameTab.TAG = "DoorFraming";
                openingFrameTab.Name = treeInfo.DoorFraming.DisplayName;
                openingFrameTab.ImageResourceName = treeInfo.DoorFraming.ResourceImage;
            }
            else if (WallOpeningType.Window == openingType) {
                openingFrameTab.TAG = "WindowFraming";
                openingFrameTab.Name = treeInfo.WindowFraming.DisplayName;
                openingFrameTab.ImageResourceName = treeInfo.WindowFraming.ResourceImage;
            }

            _treeTabs.Add(openingFrameTab);
            ReInitByConfigurationTypeOp(ct);
        }


        /// <summary>
        /// Builds a form for two joined openings. A new local Prism event aggregator is shared only
        /// by the joined-openings manager and the joined trimmer VM. The bottom trimmer custom VM
        /// and the top cripple use the form's _eventAggregator field instead. All view models go
        /// into a single "OpeningFraming" tab.
        /// </summary>
        public DefaultFrameInfoWPF(OpeningOpeningJoinType joinType, DefaultFrameInfo defaultsFrameInfo,
            bool extendEndsEnabled, JoinedOpeningConfig joinedOpeningConfig
            , Autodesk.Revit.DB.Document doc, BeamTypesCahce beamCache, MainWindow mainWindow
            , FrameHostType ft
            , ConfigurationType ct, Autodesk.Revit.DB.Structure.StructuralMaterialType mt, TypesFilter typesFilter
        ) : this(ft, typesFilter) {
            _formWindow = mainWindow;
            this._doc = doc;
            _defaultsFrameInfo = defaultsFrameInfo;
            treeInfo = new TreeNodesInfoVM(FrameHostType.WallFrame, mt);

            _treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            Prism.Events.IEventAggregator _ea = new Prism.Events.EventAggregator();

            _joinedOpeningVmsManager = new JoindeOpeningVmsManager(_ea);
            _joinedOpeningConfig = joinedOpeningConfig;

            //-------------------------Joined Openings-------------------------
            var joinedTrimmerTypesFilter =
                JoinedTrimmerVM.InjectAdditionalFilterIfNeeded(typesFilter, ct);
            _joinedTrimmerVM = new JoinedTrimmerVM(joinedTrimmerTypesFilter, _ea, doc);
            _joinedTrimmerVM.CreateRuleParameters(_joinedOpeningConfig,
                doc, beamCache, ct);

            _joinedBottomTrimmerVm = new JoinedBottomTrimmerVM(typesFilter);
            _joinedBottomTrimmerVm.CreateRuleParameters(_joinedOpeningConfig,
                doc, beamCache, ct);

            // The last argument is true only for a window-to-window join.
            _joinedBottomTrimmerCustomVm = new JoinedBottomTrimmerCustomVm(_joinedOpeningConfig.BottomTrimmer, false,
                StudType.BottomTrimmerStud, true, typesFilter, doc, _eventAggregator, joinType ==
                                                                                      OpeningOpeningJoinType
                                                                                          .WindowToWindow);
            _joinedBottomTrimmerCustomVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
            // The view tag comes from the config's JoinType, not from the joinType argument.
            _joinedBottomTrimmerCustomVm.SetViewTagName(_joinedOpeningConfig.JoinType.ToString());

            _joinedOpeningVmsManager.TopCripple =
                new CustomTopCrippleVm(_joinedOpeningConfig.CrippleSettings, typesFilter, doc, _eventAggregator);
            _joinedOpeningVmsManager.TopCripple.CreateRuleParameters(beamCache, ct, mt, _joinedOpeningConfig);


            _joinedOpeningVmsManager.CreateJoinedTrimmerRuleParameters(_joinedOpeningConfig.Trimmer, ct, mt, beamCache,
                doc, joinedTrimmerTypesFilter, extendEndsEnabled,
                _joinedOpeningConfig.JoinType);
            var openingFramingName = treeInfo.OpeningFraming.DisplayName;
            // Sets the tab's provider order: joined trimmer first, then the manager's trimmer VMs,
            // bottom trimmer, custom bottom trimmer and top cripple.
            var trMgr = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
                {
                    _joinedTrimmerVM,
                }
                ;
            var jnDef = new NameIRuleParameterProviderExtended(openingFramingName, trMgr, "OpeningFraming",
                System.Windows.Visibility.Collapsed);
            jnDef.RuleParamProvider.AddRange(_joinedOpeningVmsManager.GeTrimmerVms());
            jnDef.RuleParamProvider.Add(_joinedBottomTrimmerVm);
            jnDef.RuleParamProvider.Add(_joinedBottomTrimmerCustomVm);
            jnDef.RuleParamProvider.Add(_joinedOpeningVmsManager.TopCripple);
            _treeTabs.Add(jnDef);
            // Reinitialises as Wood regardless of the ct argument.
            ReInitByConfigurationTypeOp(ConfigurationType.Wood);
        }

        /// <summary>
        /// Builds a tree with a single Drawing WorkShop tab whose only provider is a new
        /// AssemblyViewConfig. The tab has an empty TAG.
        /// </summary>
        public DefaultFrameInfoWPF(bool xx, Autodesk.Revit.DB.Document doc, FrameHostType ft) : this(ft,
            GetEmptyTypesFilter()) {
            _treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            //------------Drawing workshop----------------------
            var workShopName = "Drawing WorkShop";
            var workShop = new ObservableCollectionEx<IRuleParameterExtendedProvider>() {
                new AssemblyViewConfig()
            };
            var workShopDef =
                new NameIRuleParameterProviderExtended(workShopName, workShop, "", System.Windows.Visibility.Collapsed);
            // A WPF pack URI into this assembly's resources; it reuses the common settings icon.
            workShopDef.ImageResourceName =
                @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\Resources\Images\Tree\Common_Settings.png";
            _treeTabs.Add(workShopDef);
        }
    }
}
