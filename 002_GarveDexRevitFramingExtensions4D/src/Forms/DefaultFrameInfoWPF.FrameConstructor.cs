/*
 * Builds the view-model tree behind the framing settings form for an existing frame. Both
 * constructors first chain to a shared constructor with the host type and the frame's filter, then
 * load the frame's default info and build rule-parameter view models. The main constructor groups
 * the view models into tree nodes for wall framing, ridge, noggings, vertical noggings, cut
 * openings, bracing and frame ends, all held in _treeTabs, and finishes by refreshing data,
 * retriggering beam types and applying the configuration type. The nogging helpers rebuild a
 * manager from the frame's current nogging managers, and the Refresh delegates let later code
 * repeat that with the values captured at construction. The second constructor builds a single
 * tree node for a T join.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GarveDex.CollectionExtensions;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
	public partial class DefaultFrameInfoWPF
    {
		
		/// <summary>
		/// Builds the full settings tree for a frame. The chained constructor runs before this
		/// body, and fields such as _typesFilter, _eventAggregator and treeInfo are read here but
		/// never assigned in this body.
		/// </summary>
		public DefaultFrameInfoWPF(TotalFrame frame, global::Autodesk.Revit.DB.Document doc, FramingMode mode, BeamTypesCahce beamCache, MainWindow mainWindow, FrameHostType ft) : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            // Read once and passed to every nogging, vertical nogging and bracing view model as
            // extendEndsEnabled; the Refresh delegates capture this same value.
            bool extendEndsEnabled = frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
            this._formWindow = mainWindow;
            this._mode = mode;
            this._frame = frame;
            // Must run before the next steps, because they read _defaultsFrameInfo, which is
            // assigned here.
            SetDefaultFrameInfo(this._frame);
            this._doc = doc;
            // Copies the frame's stud info into the defaults before the stud rule parameters are
            // built from those defaults below.
            this._frame.CopyCommonWallFrameInfoStudInfoToDefaultVerticalStudsInfo(this._defaultsFrameInfo);
            global::Autodesk.Revit.DB.Structure.StructuralMaterialType mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            ConfigurationType ct = this._defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType;
            try
            {
                // Any exception thrown while copying DGR1 is swallowed, and the defaults keep
                // their previous value.
                this._defaultsFrameInfo.DefaultVerticalStudsInfo.DGR1 = this._frame.CommonWallFrameInfo.DGR1;
            }
            catch
            {
            }
            // Passes the frame's predicate for vertical studs, so the stud view model can test
            // which beams already exist in this frame.
            this._defaultsFrameInfo.DefaultVerticalStudsInfo.CreateRuleParameters(doc, "", "", beamCache, this._typesFilter, ct, this._eventAggregator, frame.GetBeamExistInFramePredicate(StudType.VerticalStud), true);
            this._defaultsFrameInfo.DefaultWallOffsetsInfo.CreateRuleParameters(frame.CommonWallFrameInfo.ToolsSettings, doc, "", "");
            this._defaultsFrameInfo.DefaultWallCommonInfo.CreateRuleParameters(doc, "", "");
            // The handler is attached only after the rule parameters above have been created.
            this._defaultsFrameInfo.DefaultVerticalStudsInfo.PropertyChangedHandler = new PropertyChangedEventHandler(this.VerticalStudPropertyChanged);
            try
            {
                // First throws when no parameter has this name, and the `as` cast below yields
                // null for another value type; either failure is swallowed, and the whole spacing
                // setup is skipped.
                RP.RuleParameterExtended verticalStudSpacingParameter = this._defaultsFrameInfo.DefaultVerticalStudsInfo.RuleParameters.First((RP.RuleParameterExtended x) => x.Name == "ruleStudSpacingVM");
                VerticalSpacingVM verticalSpacingVM = verticalStudSpacingParameter.ValueObject as VerticalSpacingVM;
                // The free-both-ends controls show only when the frame's stud spacing type is
                // FreeBoth.
                verticalSpacingVM.FreeBothEndsVisible = (frame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth);
                verticalStudSpacingParameter.ValueString = verticalSpacingVM.StudSpacingType.ToString();
                // Calls the handler directly with null event args, so the form reacts to the
                // initial spacing value just as it would to a user edit.
                this.VerticalStudPropertyChanged(verticalStudSpacingParameter, null);
            }
            catch
            {
            }
            this._treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            // Appends the offsets parameters to the common info list, so the same objects appear
            // under the common tab; the offsets provider itself is never added to the tabs.
            foreach (RP.RuleParameterExtended offsetInfo in this._defaultsFrameInfo.DefaultWallOffsetsInfo.RuleParameters)
            {
                this._defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters.Add(offsetInfo);
            }
            
            // Instance and type tool settings are both built from the frame's ToolsSettings; only
            // the instance view model is placed in the wall framing tabs.
            this.instanceToolSettingsVM = new InstanceToolSettingsVM(frame.CommonWallFrameInfo.ToolsSettings, ct);
            this.instanceToolSettingsVM.CreateRuleParameters(doc, mt);
            // ShowHideTypesFilterTab is the callback the type tool settings use to toggle the
            // types filter tab.
            this.typeToolSettingsVM = new TypeToolSettingsVM(frame.CommonWallFrameInfo.ToolsSettings, doc, new Action<bool>(this.ShowHideTypesFilterTab));
            this.typeToolSettingsVM.CreateRuleParameters(doc, mt, true);
            // The filter tab starts visible only when ActivateTypesFilter is set in the frame's
            // tool settings.
            this._filterTypesVm = new FilterTypesVm(this._typesFilter, null)
            {
                IsVisible = frame.CommonWallFrameInfo.ToolsSettings.ActivateTypesFilter
            };
            this._filterTypesVm.CreateCustomJoinRuleParameters(doc, beamCache, true);
            this._plateVmsManager = new PlateVmsManager(doc, this._defaultsFrameInfo, this._eventAggregator, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, frame);
            this._plateVmsManager.Create(beamCache, ct, mt, this._typesFilter);
            // Tab order under wall framing: common info, vertical studs, the plate tabs, the types
            // filter, then instance tool settings.
            ObservableCollectionEx<IRuleParameterExtendedProvider> tabs = new ObservableCollectionEx<IRuleParameterExtendedProvider>
            {
                this._defaultsFrameInfo.DefaultWallCommonInfo,
                this._defaultsFrameInfo.DefaultVerticalStudsInfo
            };
            tabs.AddRange(this._plateVmsManager.GetTabs());
            tabs.Add(this._filterTypesVm);
            tabs.Add(this.instanceToolSettingsVM);
			var node = new NameIRuleParameterProviderExtended(treeInfo.WallFraming.DisplayName, tabs, "WallFraming", Visibility.Collapsed)
            {
                ImageResourceName = treeInfo.WallFraming.ResourceImage
            };
            this._treeTabs.Add(node);
            // Makes sure the frame's nogging, additional, bracing and brace-group managers exist
            // before the nogging and bracing view models below read them.
            NoggingsManagerUtils.InitAllNoggingsManagers(null, this._frame, this._defaultsFrameInfo, doc, false);
			this._frame.InitAdditionalManagerIfEmpty();
            this._frame.InitBracingManagerIfEmpty(this._defaultsFrameInfo, false);
            this._frame.InitBracingGroupManagerIfEmpty(this._defaultsFrameInfo, false);
            // The ridge view models come from the defaults' RidgeSettings and get their own tree
            // node.
            this._ridgeVmsManager = new RidgeVmsManager(this._doc, this._defaultsFrameInfo.RidgeSettings, this._eventAggregator, this._frame);
            this._ridgeVmsManager.Create(beamCache, ct, mt, this._typesFilter);
            var ridgeNode = new NameIRuleParameterProviderExtended(treeInfo.Ridge.DisplayName, this._ridgeVmsManager.GetTabs(), "Ridge", Visibility.Collapsed)
            {
                ImageResourceName = treeInfo.Ridge.ResourceImage
            };
            this._treeTabs.Add(ridgeNode);
            // Builds StandartNoggingsManager now. The delegate captures doc, beamCache, ct,
            // extendEndsEnabled and mt, so a later refresh rebuilds the manager from the frame's
            // current nogging list with these same values.
            this.CreateInitStandardNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt);
            this.RefreshStandardNoggingManagers = delegate ()
            {
				this.CreateInitStandardNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt);
			};
			// Same pattern for vertical noggings, assigning VerticalNoggingsManager and its
			// refresh delegate.
			this.CreateInitVerticalNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt);
            this.RefreshVerticalNoggingManagers = delegate ()
            {
				this.CreateInitVerticalNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt);
			};
			this.CreateInitVerticalNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt);
            this.RefreshVerticalNoggingManagers = delegate ()
            {
				this.CreateInitVerticalNoggingManagersModifyFrameCommand(doc, beamCache, ct, extendEndsEnabled, mt);
			};
			// Holds a single view model, numbered 1, for the frame's one
			// VerticalFreeNoggingManager, using the predicate for free vertical nogging studs.
			this.VerticalFreeNoggingsManager = new NoggingInfoVmsManager();
            this.VerticalFreeNoggingsManager.Add(NoggingVmFactory.CreateStandard(this._frame.VerticalFreeNoggingManager.Settings, ct, TypeOfNogging.VerticalFreeNogging, 1, this._typesFilter, extendEndsEnabled, doc, this._eventAggregator, this._frame.GetBeamExistInFramePredicate(StudType.VerticalFreeNoggingStud)));
            this.VerticalFreeNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct, mt);
			// The node's collection is filled from the manager's ViewModels as they are at this
			// moment; SetTreeNode then hands the node and frame to the manager.
			ObservableCollectionEx<IRuleParameterExtendedProvider> noggingVMs = new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.StandartNoggingsManager.ViewModels);
			var noggingNode = new NameIRuleParameterProviderExtended(treeInfo.Nogging.DisplayName, noggingVMs, "Nogging", Visibility.Collapsed);
            this.StandartNoggingsManager.SetTreeNode(noggingNode, this._frame);
            noggingNode.ImageResourceName = treeInfo.Nogging.ResourceImage;
            this._treeTabs.Add(noggingNode);
            ObservableCollectionEx<IRuleParameterExtendedProvider> verticalNoggingVms = new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.VerticalNoggingsManager.ViewModels);
			// The vertical nogging node lists the vertical nogging view models first, then the
			// free vertical nogging one.
			verticalNoggingVms.AddRange(this.VerticalFreeNoggingsManager.ViewModels);
			var verticalNogging = new NameIRuleParameterProviderExtended(treeInfo.VerticalNogging.DisplayName, verticalNoggingVms, "VerticalNogging", Visibility.Collapsed);
            verticalNogging.ImageResourceName = treeInfo.VerticalNogging.ResourceImage;
            this.VerticalNoggingsManager.SetTreeNode(verticalNogging, this._frame);
            this._treeTabs.Add(verticalNogging);
            this.CutOpeningNoggingsManager = new NoggingInfoVmsManager();
            // Cut-opening view models are numbered from 1 in list order; unlike the other
            // noggings, extend-ends is always passed as false here.
            int cutopenCounter = 1;
            foreach (var cutOpening in this._frame.CutOpeningNoggingManagers.Managers)
            {
                this.CutOpeningNoggingsManager.Add(NoggingVmFactory.CreateStandard(cutOpening.Settings, ct, TypeOfNogging.CutOpeningsNogging, cutopenCounter++, this._typesFilter, false, doc, this._eventAggregator, cutOpening.GetBeamExistInFramePredicate()));
            }
            this.CutOpeningNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct, mt);
			ObservableCollectionEx<IRuleParameterExtendedProvider> cutOpeningNoggingVms = new ObservableCollectionEx<IRuleParameterExtendedProvider>(this.CutOpeningNoggingsManager.ViewModels);
			var cutOpeningNoggingNode = new NameIRuleParameterProviderExtended(treeInfo.CutOpenings.DisplayName, cutOpeningNoggingVms, "CutOpenings", Visibility.Collapsed);
            cutOpeningNoggingNode.ImageResourceName = treeInfo.CutOpenings.ResourceImage;
            this._treeTabs.Add(cutOpeningNoggingNode);
            // Two BracingInfoVM instances share one class: the first edits BracingSettings, the
            // second CornerBracingSettings.
            this._bracingInfoVM = new BracingInfoVM(this._frame.BracingManager.BracingSettings, this._typesFilter, ct, extendEndsEnabled);
            this._bracingInfoVM.CreateRuleParameters(doc, beamCache, ct);
            this._bracingCornerInfoVM = new BracingInfoVM(this._frame.BracingManager.CornerBracingSettings, this._typesFilter, ct, extendEndsEnabled);
            this._bracingCornerInfoVM.CreateRuleParameters(doc, beamCache, ct);
            // The brace group view model is opened with the ModifyTypeConfiguration reason.
            this._bracingGroupInfoVM = new BraceGroupSettingsVM(this._frame.BracingGroupManager.Settings, FormShowReason.ModifyTypeConfiguration, this._typesFilter, ct, extendEndsEnabled);
            this._bracingGroupInfoVM.CreateRuleParameters(doc, "", beamCache, ct);
			var braceDisplayName = treeInfo.Brace.DisplayName;
			ObservableCollectionEx<IRuleParameterExtendedProvider> braceVms = new ObservableCollectionEx<IRuleParameterExtendedProvider>
            {
                this._bracingInfoVM,
                this._bracingCornerInfoVM,
                this._bracingGroupInfoVM
            };
            var braceNode = new NameIRuleParameterProviderExtended(braceDisplayName, braceVms, "Brace", Visibility.Collapsed);
            braceNode.ImageResourceName = treeInfo.Brace.ResourceImage;
            this._treeTabs.Add(braceNode);
			// Builds the frame-end tabs from the frame's left and right end segments.
			this._bothFrameEndsModifyVm = new BothEndModifyVmManager(frame.GetLeftEndFrameSegment(), frame.GetRightEndFrameSegment(), frame, doc, beamCache, this._eventAggregator);
			var frameEndsNode = new NameIRuleParameterProviderExtended(treeInfo.FConnection.DisplayName, this._bothFrameEndsModifyVm.GetTabs(), "FConnection", Visibility.Collapsed)
            {
                ImageResourceName = treeInfo.FConnection.ResourceImage
            };
            this._treeTabs.Add(frameEndsNode);
			// Runs only after every node has been added, so each node sets up its vertical list
			// items from its final set of tabs.
			this._treeTabs.ForEachExt(delegate (NameIRuleParameterProviderExtended x)
            {
                x.SetVerticalListViewItems();
            });
            // ReTriggerBeamTypes must follow the creation of the three bracing view models,
            // because it reads their rule parameters; the frame-end beam types are retriggered
            // last.
            this.RefreshData();
            this.ReTriggerBeamTypes(this._defaultsFrameInfo);
            
            this.ReInitByConfigurationType(frame.GetConfigurationType());
			this._bothFrameEndsModifyVm.RetriggerBeamTypes();
		}
		/// <summary>
		/// Replaces VerticalNoggingsManager with a new manager holding one view model per vertical
		/// nogging manager on the frame, numbered in list order (three managers give 1, 2 and 3).
		/// With an empty list, the manager has no view models, yet CreateRuleParameters is still
		/// called.
		/// </summary>
		private void CreateInitVerticalNoggingManagersModifyFrameCommand(global::Autodesk.Revit.DB.Document doc, BeamTypesCahce beamCache, ConfigurationType ct, bool extendEndsEnabled, global::Autodesk.Revit.DB.Structure.StructuralMaterialType mt)
        {
            this.VerticalNoggingsManager = new NoggingInfoVmsManager();
            int verticalNogNo = 1;
            foreach (var verticalNogging in this._frame.VerticalNoggingManagers.Managers)
            {
                this.VerticalNoggingsManager.Add(NoggingVmFactory.CreateStandard(verticalNogging.Settings, ct, TypeOfNogging.VerticalNogging, verticalNogNo++, this._typesFilter, extendEndsEnabled, doc, this._eventAggregator, verticalNogging.GetBeamExistInFramePredicate()));
            }
            this.VerticalNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct, mt);
        }
        /// <summary>
        /// Replaces StandartNoggingsManager the same way, with one long-nogging view model per
        /// frame nogging manager, numbered from 1.
        /// </summary>
        private void CreateInitStandardNoggingManagersModifyFrameCommand(global::Autodesk.Revit.DB.Document doc, BeamTypesCahce beamCache, ConfigurationType ct, bool extendEndsEnabled, global::Autodesk.Revit.DB.Structure.StructuralMaterialType mt)
        {
            this.StandartNoggingsManager = new NoggingInfoVmsManager();
            int stdNogNo = 1;
            foreach (var noggingManager in this._frame.NoggingManagers.Managers)
            {
                this.StandartNoggingsManager.Add(NoggingVmFactory.CreateStandard(noggingManager.Settings, ct, TypeOfNogging.LongNogging, stdNogNo++, this._typesFilter, extendEndsEnabled, doc, this._eventAggregator, noggingManager.GetBeamExistInFramePredicate()));
            }
            this.StandartNoggingsManager.CreateRuleParameters(doc, "", beamCache, ct, mt);
        }
        /// <summary>
        /// Re-fires the beam-type parameter of wall offsets, common info and the three bracing view
        /// models. Each name is the provider's GroupName followed by "ruleBeamType". FirstOrDefault
        /// passes null when no parameter has that name. Each lookup has its own try block, so a
        /// failure in one does not stop the rest.
        /// </summary>
        private void ReTriggerBeamTypes(DefaultFrameInfo defaultsFrameInfo)
        {
            try
            {
                RetriggerRuleParameter(defaultsFrameInfo.DefaultWallOffsetsInfo.RuleParameters.FirstOrDefault((RP.RuleParameterExtended x) => x.Name == defaultsFrameInfo.DefaultWallOffsetsInfo.GroupName + "ruleBeamType"));
            }
            catch
            {
            }
            try
            {
                RetriggerRuleParameter(defaultsFrameInfo.DefaultWallCommonInfo.RuleParameters.FirstOrDefault((RP.RuleParameterExtended x) => x.Name == defaultsFrameInfo.DefaultWallCommonInfo.GroupName + "ruleBeamType"));
            }
            catch
            {
            }
            try
            {
                RetriggerRuleParameter(this._bracingInfoVM.RuleParameters.FirstOrDefault((RP.RuleParameterExtended x) => x.Name == this._bracingInfoVM.GroupName + "ruleBeamType"));
            }
            catch
            {
            }
            try
            {
                RetriggerRuleParameter(this._bracingCornerInfoVM.RuleParameters.FirstOrDefault((RP.RuleParameterExtended x) => x.Name == this._bracingCornerInfoVM.GroupName + "ruleBeamType"));
            }
            catch
            {
            }
            try
            {
                RetriggerRuleParameter(this._bracingGroupInfoVM.RuleParameters.FirstOrDefault((RP.RuleParameterExtended x) => x.Name == this._bracingGroupInfoVM.GroupName + "ruleBeamType"));
            }
            catch
            {
            }
            try
            {
                // Uses a fixed name, not one built from GroupName, to reach the horizontal type
                // parameter inside the brace group view model.
                RetriggerRuleParameter(this._bracingGroupInfoVM.RuleParameters.FirstOrDefault((RP.RuleParameterExtended x) => x.Name == "HorizontalTypeVmruleBeamType"));
            }
            catch
            {
            }
            
        }
        /// <summary>
        /// Replaces _defaultsFrameInfo with the frame's default info; the main constructor calls
        /// this before anything reads the defaults.
        /// </summary>
        public void SetDefaultFrameInfo(TotalFrame frame)
        {
            this._defaultsFrameInfo = frame.GetDefaultFrameInfo();
        }
        /// <summary>
        /// Builds a form with a single T connection node. No nogging, bracing or frame-end view
        /// models are created, so this path uses ReTriggerBeamTypesTJoin instead of
        /// ReTriggerBeamTypes.
        /// </summary>
        public DefaultFrameInfoWPF(TJoinInfo tJoinInfo, TotalFrame frame, global::Autodesk.Revit.DB.Document doc, FramingMode mode, MainWindow mainWindow, BeamTypesCahce beamCache, FrameHostType ft) : this(ft, frame.CommonWallFrameInfo.Filter)
        {
            this._formWindow = mainWindow;
            this._tJoinInfo = tJoinInfo;
            this._mode = mode;
            this._frame = frame;
            this._defaultsFrameInfo = this._frame.GetDefaultFrameInfo();
            this._doc = doc;
            this._treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            this._tJoinInfoVM = new TJoinInfoVm(this._typesFilter, frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, this._eventAggregator);
            this._tJoinInfoVM.CreateRuleParameters(tJoinInfo, doc, frame, beamCache, frame.GetConfigurationType());
            // Unlike the main constructor, this node's display name is a fixed literal rather than
            // a treeInfo entry, and its key is an empty string.
            var tconnection = "T Connection";
			ObservableCollectionEx<IRuleParameterExtendedProvider> tJoinVms = new ObservableCollectionEx<IRuleParameterExtendedProvider>
            {
                this._tJoinInfoVM
            };
            var tJoinNode = new NameIRuleParameterProviderExtended(tconnection, tJoinVms, "", Visibility.Collapsed);
            tJoinNode.ImageResourceName = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/T_Connections.png";
            this._treeTabs.Add(tJoinNode);
            // Beam types are retriggered before the configuration type is applied, the same order
            // the main constructor uses.
            this.ReTriggerBeamTypesTJoin();
            this.ReInitByConfigurationType(frame.GetConfigurationType());
        }

		
	}
}
