/*
 * Constructors that set up the framing settings form to edit one kind of frame member, plus two
 * callbacks that keep the OK button in step with the element being edited. Each constructor chains
 * to the shared constructor with the host type and the wall frame's filter, stores the main
 * window, mode and document, and starts a fresh `_treeTabs` collection. It then builds one view
 * model for the member and lets it create its rule parameters. That model is wrapped in a single
 * collapsed tree entry and added to `_treeTabs`. Several constructors then re-run the beam type
 * rule and apply the frame's configuration type, which needs `_frame` and `_defaultsFrameInfo` to
 * be set first.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms {
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using GarveDex.CollectionExtensions;
    using GarveDex.CommonControls.Filtering.Implementations.Persistance;
    using GarveDex.Revit.FramingExtensions4D.Classes;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
    using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
    using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
    using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
    using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
    using GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit;
    using GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel;
    using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
    using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
    using GarveDex.Wpf.Extensions.ObservableCollections;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using Prism.Events;
    using Application = Autodesk.Revit.ApplicationServices.Application;
    using ComboBox = System.Windows.Controls.ComboBox;
    using CheckBox = System.Windows.Controls.CheckBox;
    using ListBox = System.Windows.Controls.ListBox;

    public partial class DefaultFrameInfoWPF {

        /// <summary>
        /// Sets up the form for a horizontal additional element (nogging-like member) on the given
        /// frame; the tree gets exactly one entry, keyed "HorAdditionalElements".
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalElementCreateData additionalElementInfo, TotalFrame frame, Document doc, FramingMode mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft, FormShowReason formShowReason)
            : this(ft, frame.CommonWallFrameInfo.Filter) {
            this._formWindow = mainWindow;
            this._additionlElementInfo = additionalElementInfo;
            this._mode = mode;
            this._frame = frame;
            // Must come after `_frame` is assigned, and before the view model is built, because
            // `CreateRuleParameters` reads `ConfigType` from these defaults.
            this._defaultsFrameInfo = this._frame.GetDefaultFrameInfo();
            this._doc = doc;
            this._treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // The factory gets the form's types filter and event aggregator, so the view model
            // shares them with the rest of the form.
            this._horAdditionalElementInfoVM = HorizontalAdditonalNoggingVmFactory.CreateStandard(this._additionlElementInfo, frame, this._typesFilter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, doc, formShowReason, this._eventAggregator);
            // The empty string is passed as the rule parameter prefix argument here, as in the
            // brace group constructor; the current structural material type comes from global
            // state rather than from a parameter.
            this._horAdditionalElementInfoVM.CreateRuleParameters(doc, "", beamCache, this._defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType, GLOBAL_STATE.GetCurrentStructuralMaterialType());
            this._horAdditionalElementInfoVM.DisplayName = FramingLocalizationUtils.GetString("tabHorizontalAdditionalElements");
            var name = this.treeInfo.HorAdditionalElements.DisplayName;
            // The tree entry wraps a one-item provider collection, so the tab shows only this view
            // model; Collapsed is passed for every entry built in this document.
            var htExt = new NameIRuleParameterProviderExtended(name, new ObservableCollectionEx<IRuleParameterExtendedProvider> { this._horAdditionalElementInfoVM }, "HorAdditionalElements", Visibility.Collapsed);
            htExt.ImageResourceName = this.treeInfo.HorAdditionalElements.ResourceImage;
            this._treeTabs.Add(htExt);

            // Runs after the tab is added so the beam type rule can refresh the parameters that
            // depend on it; any failure is swallowed inside the helper.
            this.ReTriggerBeamType();
            this.ReInitByConfigurationType(frame.GetConfigurationType());

        }

        /// <summary>
        /// Sets up the form for stud split settings and hands the created view model back through
        /// `splitStudSettingsVm`, so the caller can read the edited values after the dialog closes.
        /// `_frame` and `_defaultsFrameInfo` are not set here, and no beam type or configuration
        /// refresh follows.
        /// </summary>
        public DefaultFrameInfoWPF(StudSplitSettings additionalElementInfo,TotalFrame frame, Document doc, FramingMode mode, MainWindow mainWindow,FrameHostType ft, FormShowReason formShowReason,string  tabCaption, out SplitStudSettingsVm splitStudSettingsVm)
            : this(ft, frame.CommonWallFrameInfo.Filter) {
            this._formWindow = mainWindow;
            this._mode = mode;
            this._doc = doc;
            this._treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // Lets the view model enable or disable the main window's OK button, for example to
            // block confirming while its input is rejected.
            var enableAction =  new Action<bool>(enable => {
                this._formWindow.buttonOk.IsEnabled = enable;
            });
            splitStudSettingsVm = new SplitStudSettingsVm(additionalElementInfo, tabCaption, enableAction);
            splitStudSettingsVm.CreateRuleParameters(doc,  formShowReason);
            splitStudSettingsVm.DisplayName = tabCaption;
            var name = splitStudSettingsVm.DisplayName;
            // The entry uses the fixed key "XX" and borrows the horizontal additional elements
            // image, since it has no tree info of its own.
            var htExt = new NameIRuleParameterProviderExtended(name, new ObservableCollectionEx<IRuleParameterExtendedProvider> { splitStudSettingsVm }, "XX", Visibility.Collapsed);
            htExt.ImageResourceName = this.treeInfo.HorAdditionalElements.ResourceImage;
            this._treeTabs.Add(htExt);


        }
        /// <summary>
        /// Sets up the form for an additional vertical block, returning the view model through
        /// `settingsVm`; the material type comes in as `mt` instead of being read from global
        /// state.
        /// </summary>
        public DefaultFrameInfoWPF(AdditionalVerticalBlockSettings settings,TotalFrame frame, Document doc, FramingMode mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft,StructuralMaterialType mt, string tabCaption,out AdditionalVerticalBlockVm settingsVm)
            : this(ft, frame.CommonWallFrameInfo.Filter) {
            this._formWindow = mainWindow;
            this._mode = mode;
             this._doc = doc;
            this._treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // `AdditionalStudSelectExternalElementChanged` is handed in, so when the view model
            // switches external element selection on or off the OK button caption changes with it.
            settingsVm =new AdditionalVerticalBlockVm(settings, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, AdditionalVerticalBlockVm.GetStudType(), true, frame.CommonWallFrameInfo.Filter, doc, this.AdditionalStudSelectExternalElementChanged, false, this._eventAggregator, KingSimpleAndCustomVm.GetNonExistingElementBelongs());
            // Builds the custom join rule parameters from the beam cache, the frame's
            // configuration type and the given material.
            settingsVm.CreateCustomJoinRuleParameters(beamCache, frame.GetConfigurationType(), mt, true);
            settingsVm.DisplayName = tabCaption;
            var name = settingsVm.DisplayName;
            // Same single-entry pattern as the stud split constructor: key "XX" with the
            // horizontal additional elements image.
            var htExt = new NameIRuleParameterProviderExtended(name, new ObservableCollectionEx<IRuleParameterExtendedProvider> { settingsVm }, "XX", Visibility.Collapsed) { ImageResourceName = this.treeInfo.HorAdditionalElements.ResourceImage };
            this._treeTabs.Add(htExt);
        }

        /// <summary>
        /// Sets up the form for one brace group's settings, stored in `_bracingGroupInfoVM`, with a
        /// single "Brace" entry in the tree.
        /// </summary>
        public DefaultFrameInfoWPF(BraceGroup braceGroup, TotalFrame frame, Document doc, FramingMode mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft, FormShowReason formShowReason)
            : this(ft, frame.CommonWallFrameInfo.Filter) {
            this._formWindow = mainWindow;
            this._mode = mode;
            this._frame = frame;
            this._defaultsFrameInfo = this._frame.GetDefaultFrameInfo();
            this._doc = doc;
            this._treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // The show reason is fixed to ModifyInstanceConfiguration here, so the view model
            // always treats its settings as an existing instance being modified.
            this._bracingGroupInfoVM = new BraceGroupSettingsVM(braceGroup.Settings, FormShowReason.ModifyInstanceConfiguration, this._typesFilter, frame.GetConfigurationType(), frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements);
            this._bracingGroupInfoVM.CreateRuleParameters(doc, "", beamCache, this._defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
            var brExt = new NameIRuleParameterProviderExtended(this.treeInfo.Brace.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider> { this._bracingGroupInfoVM }, "Brace", Visibility.Collapsed);
            brExt.ImageResourceName = this.treeInfo.Brace.ResourceImage;
            this._treeTabs.Add(brExt);

            this.ReTriggerBeamType();
            this.ReInitByConfigurationType(frame.GetConfigurationType());
        }

        /// <summary>
        /// Sets up the form for general bracing info, stored in `_bracingInfoVM`; it has the same
        /// "Brace" entry and trailing refresh as the brace group constructor.
        /// </summary>
        public DefaultFrameInfoWPF(BracingInfo bracingInfo, TotalFrame frame, Document doc, FramingMode mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft)
            : this(ft, frame.CommonWallFrameInfo.Filter) {
            this._formWindow = mainWindow;
            this._mode = mode;
            this._frame = frame;
            this._defaultsFrameInfo = this._frame.GetDefaultFrameInfo();
            this._doc = doc;
            this._treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // Rule parameters are created with the frame's own configuration type, not the one
            // held in `_defaultsFrameInfo`.
            this._bracingInfoVM = new BracingInfoVM(bracingInfo, this._typesFilter, frame.GetConfigurationType(), frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements);
            this._bracingInfoVM.CreateRuleParameters(doc, beamCache, frame.GetConfigurationType());
            var htExt = new NameIRuleParameterProviderExtended(this.treeInfo.Brace.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider> { this._bracingInfoVM }, "Brace", Visibility.Collapsed) { ImageResourceName = treeInfo.Brace.ResourceImage };
            this._treeTabs.Add(htExt);

            this.ReTriggerBeamType();
            this.ReInitByConfigurationType(frame.GetConfigurationType());
        }

        /// <summary>
        /// Sets up the form for a vertical additional element. `isModify` decides whether the OK
        /// button reacts to external element selection, and `additionalElementType` decides which
        /// parameters are offered.
        /// </summary>
        public DefaultFrameInfoWPF( AdditionalVerticalInfo additionalInfo, TotalFrame frame, Document doc, FramingMode mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft, bool isModify,AdditionalElementType additionalElementType, bool showSelectStartOffsetElementButton = false)
            : this(ft, frame.CommonWallFrameInfo.Filter) {
            this._formWindow = mainWindow;
            this._additionlVertElementInfo = additionalInfo;
            this._mode = mode;
            this._frame = frame;
            this._defaultsFrameInfo = this._frame.GetDefaultFrameInfo();
            this._doc = doc;
            this._treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // In modify mode no callback is given, so the OK caption keeps its default; when
            // creating, the caption follows the external element selection.
            if (isModify) {
                this._verAdditionalElementInfoVM = new VerAdditionalElementVM(this._additionlVertElementInfo, frame.GetConfigurationType(), this._typesFilter, null);
            } else {
                this._verAdditionalElementInfoVM = new VerAdditionalElementVM(this._additionlVertElementInfo, frame.GetConfigurationType(), this._typesFilter, this.AdditionalStudSelectExternalElementChanged);
            }
            // The start offset element button is shown only when the caller asks for it and the
            // element is a SupportStudVertical; for any other type the flag passed is false.
            this._verAdditionalElementInfoVM.CreateRuleParameters(doc, beamCache, this._defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType, GLOBAL_STATE.GetCurrentStructuralMaterialType(),additionalElementType, this._eventAggregator, isModify, showSelectStartOffsetElementButton && additionalElementType==AdditionalElementType.SupportStudVertical);
            var name = this.treeInfo.VerAdditionalElements.DisplayName;
            var htExt = new NameIRuleParameterProviderExtended(name, new ObservableCollectionEx<IRuleParameterExtendedProvider> { this._verAdditionalElementInfoVM }, "VerAdditionalElements", Visibility.Collapsed);
            htExt.ImageResourceName = this.treeInfo.VerAdditionalElements.ResourceImage;
            this._treeTabs.Add(htExt);
            this.ReTriggerBeamType();
           var t= frame.GetConfigurationType();
               this.ReInitByConfigurationType(t);
        }


        /// <summary>
        /// Switches the OK button caption between the localized "select external element" text and
        /// the plain OK text, so the user can see whether confirming will start a selection in the
        /// model.
        /// </summary>
        private void AdditionalStudSelectExternalElementChanged(bool selectExternalElement) {
            if (selectExternalElement) {
                this._formWindow.buttonOk.Content = Ac.Mui.Localization.GetString("buttonSelectExternalElement");
            } else {
                this._formWindow.buttonOk.Content = Ac.Mui.Localization.GetString("buttonOK");
            }
        }

        /// <summary>
        /// Finds the T-join view model's beam type rule by exact name: the group name followed by
        /// "ruleBeamType", so a group named "T1" matches only "T1ruleBeamType". Any exception from
        /// the lookup or the retrigger is swallowed.
        /// </summary>
        private void ReTriggerBeamTypesTJoin() {
            try {
                try {
                    RetriggerRuleParameter(this._tJoinInfoVM.RuleParameters.FirstOrDefault(x => x.Name == this._tJoinInfoVM.GroupName + "ruleBeamType"));
                } catch { }
            } catch { }

        }

        /// <summary>
        /// Unlike the T-join variant, it takes the first rule parameter whose name contains
        /// "ruleBeamType" anywhere. It reads `_tJoinInfoVM`, so if that model or a matching
        /// parameter is absent, the resulting exception is caught and nothing is retriggered.
        /// </summary>
        private void ReTriggerBeamType() {
            try {
                try {
                    RetriggerRuleParameter(this._tJoinInfoVM.RuleParameters.FirstOrDefault(x => x.Name.Contains("ruleBeamType")));
                } catch { }
            } catch { }

        }
        /// <summary>
        /// Sets up the form for one wall end segment, choosing the join editor from the segment's
        /// join type. A type that matches none of the V, L or F checks adds no tab at all.
        /// </summary>
        public DefaultFrameInfoWPF( EndFrameSegment endSegment, TotalFrame frame, Document doc, FramingMode mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft)
            : this(ft, frame.CommonWallFrameInfo.Filter) {
            this._formWindow = mainWindow;
            this._endSegment = endSegment;
            this._mode = mode;
            this._frame = frame;
            this._defaultsFrameInfo = this._frame.GetDefaultFrameInfo();
            this._doc = doc;
            this._treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

            // Read once and passed to whichever join view model is built below.
            var enableFormulasForWoodElements = frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
            // The V, L and F checks run in this order, and only the first match builds a manager
            // and a tab.
            if (WallJoinTypeUtils.IsVJoin(endSegment.JoinType)) {
                this.VJoinsManager = new VJoinsVmManager();

                // The V-join view model gets the frame's DefaultFrameInfo, while the L and F
                // variants below get the whole frame.
                var vja = new VJoinInfoVm(this._endSegment.ConnectionConfig, this._endSegment.JoinType, this._typesFilter, enableFormulasForWoodElements, this._eventAggregator);
                vja.CreateRuleParameters(this._endSegment, doc, this._frame.DefaultFrameInfo, beamCache, frame.GetConfigurationType());
                this.VJoinsManager.Add(vja);


                // The tab lists the view models from the manager's InstanceModifyWallEnd, not the
                // manager's own collection.
                var nri = new NameIRuleParameterProviderExtended(this.treeInfo.VConnection.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.VJoinsManager.InstanceModifyWallEnd.ViewModels), "", Visibility.Collapsed);
                nri.ImageResourceName = treeInfo.VConnection.ResourceImage;
                this._treeTabs.Add(nri);
            } else if (WallJoinTypeUtils.IsLJoin(endSegment.JoinType)) {
                this.LJoinsManager = new LJoinsVmManager();
                var lja = new LJoinInfoVm(this._endSegment.ConnectionConfig, this._endSegment.JoinType, this._typesFilter, enableFormulasForWoodElements, this._eventAggregator);
                lja.CreateRuleParameters(this._endSegment, doc, frame, beamCache, frame.GetConfigurationType());
                this.LJoinsManager.Add(lja);
                // Here InstanceModifyWallEnd is itself the single provider on the tab.
                this._treeTabs.Add(new NameIRuleParameterProviderExtended(this.treeInfo.LConnection.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider> { this.LJoinsManager.InstanceModifyWallEnd }, "", Visibility.Collapsed) { ImageResourceName = treeInfo.LConnection.ResourceImage });
            } else if (WallJoinTypeUtils.IsFJoin(endSegment.JoinType)) {
                this.FreeJoinsManager = new FJoinsVmManager();
                var fja = new FJoinInfoWPF(this._endSegment.JoinType, this._typesFilter, enableFormulasForWoodElements, this._eventAggregator);
                fja.CreateRuleParameters(this._endSegment, doc, frame, beamCache, frame.GetConfigurationType());
                this.FreeJoinsManager.Add(fja);
                // Free joins are labelled by their subtype: T-butt joins get a "TConnection" entry
                // with the T image, butt L-joins reuse the L-connection label, and any other free
                // join uses the F-connection label.
                if (WallJoinTypeUtils.IsTButt(endSegment.JoinType)) {
                    var nri = new NameIRuleParameterProviderExtended(this.treeInfo.TConnection.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.FreeJoinsManager.ViewModels), "TConnection", Visibility.Collapsed);
                    nri.ImageResourceName = treeInfo.TConnection.ResourceImage;
                    this._treeTabs.Add(nri);
                } else if (WallJoinTypeUtils.IsButtLJoin(endSegment.JoinType)) {
                    var nri = new NameIRuleParameterProviderExtended(this.treeInfo.LConnection.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.FreeJoinsManager.ViewModels), "", Visibility.Collapsed);
                    nri.ImageResourceName = treeInfo.LConnection.ResourceImage;
                    this._treeTabs.Add(nri);
                } else {
                    var nri = new NameIRuleParameterProviderExtended(this.treeInfo.FConnection.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.FreeJoinsManager.ViewModels), "", Visibility.Collapsed);
                    nri.ImageResourceName = treeInfo.FConnection.ResourceImage;
                    this._treeTabs.Add(nri);
                }
            }
            // Each tab lays out its items for the vertical list view; if no join branch matched,
            // the collection is empty and nothing happens.
            this._treeTabs.ForEachExt(x => x.SetVerticalListViewItems());
            // Refreshes the beam type rule for the end segment's join editor once the tab exists,
            // then the frame's configuration type is applied to the whole form.
            this.ReTriggerBeamTypesEndSegment();
            var t = frame.GetConfigurationType();
            this.ReInitByConfigurationType(t);

        }
    }

}
