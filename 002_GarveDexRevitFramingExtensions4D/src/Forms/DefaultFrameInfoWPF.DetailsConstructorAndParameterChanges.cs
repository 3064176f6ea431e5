/*
 * Builds and maintains the detail and hole configuration tree of the frame-defaults window. The
 * constructor creates four view-model managers from a FrameDetailsConfiguration. It wraps each
 * manager's view models in a collapsed tree node and stores the nodes in _treeTabs, with tab names
 * set from the material type. PropertyChanged routes edits of rule parameters by name: it copies
 * values to the stud and plate groups, toggles read-only state, or asks the form to rebuild its
 * controls for a new configuration or material. The ReInitByConfigurationType methods pick tree
 * info for a configuration type, push it into TreeInfo and TreeTabs, and reset nogging managers
 * where that type needs it.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using System.Windows.Interop;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Events;
using BL=Autodesk.Revit.DB.BuiltInParameter;

using System.Xml.Serialization;

using Visibility = System.Windows.Visibility;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Binding = System.Windows.Data.Binding;
using Form = System.Windows.Forms.Form;
using TextBox = System.Windows.Controls.TextBox;
using Window = System.Windows.Window;
using static GarveDex.Revit.FramingExtensions4D.GLOBAL_STATE;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm;
using Level = Autodesk.Revit.DB.Level;
using Line = Autodesk.Revit.DB.Line;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.DetailsOnPlateVM;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.Wpf.Extensions.ObservableCollections;
using GarveDex.CollectionExtensions;

namespace GarveDex.Revit.FramingExtensions4D.Forms  {
    public partial class DefaultFrameInfoWPF {

        /// <summary>
        /// Chains to the (ft, filter) constructor with an empty types filter before anything here
        /// runs. The body sits in one try with an empty catch, so an exception stops construction
        /// silently: nodes already added stay in _treeTabs and later ones are never built.
        /// </summary>
        public DefaultFrameInfoWPF( FrameDetailsConfiguration detailConfiguration, Document doc, BeamTypesCahce globalDetails,MainWindow mainWindow, FrameHostType ft, ConfigurationType ct,  Action<ConfigurationType, StructuralMaterialType> refreshControls,
            StructuralMaterialType mt) : this(ft, GetEmptyTypesFilter()) {

            try {
                DetailsConfiguration = detailConfiguration;
                // tf stays null and is passed as the filter to every VerticalHolesElementVM built
                // below.
                TypesFilter tf=null;
                _refreshControls = refreshControls;

                _formWindow = mainWindow;
                _doc = doc;

                treeInfo = new TreeNodesInfoVM(FRAME_HOST_TYPE, mt);

                _treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();

                DetailsOnPlateManager = new DetailsOnPlateVmManager(doc, "", globalDetails, ct);
                // The main DetailsOnPlates configuration gets the localized caption and flags
                // (true, false). Its additional tabs get the same flags but an empty name.
                DetailsOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnPlates, ct, true, false, Ac.Mui.Localization.GetString("globalCaptionDetails"), tf));
                detailConfiguration.DetailsOnPlates.AdditionalTabs.ForEach(t => {
                                   DetailsOnPlateManager.Add(new VerticalHolesElementVM(t, ct, true, false, string.Empty, tf));
                });


               
                // Rule parameters are created only after the main and additional view models are
                // all in the manager. UpdateNames then receives the caption the first tab got, so
                // the empty-named additional tabs are handled after they exist.
                DetailsOnPlateManager.CreateRuleParameters();
                DetailsOnPlateManager.UpdateNames(Ac.Mui.Localization.GetString("globalCaptionDetails"));


                // Tagged "DetailsOnHorElements" and built collapsed. The node's collection is
                // created from the manager's ViewModels at this moment, so view models added to
                // the manager later are not part of this constructor call.
                var detailsOnPlateNode = new NameIRuleParameterProviderExtended(treeInfo.DetailsOnHorElements.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(DetailsOnPlateManager.ViewModels), "DetailsOnHorElements", Visibility.Collapsed) {
                    ImageResourceName = treeInfo.DetailsOnHorElements.ResourceImage};
                _treeTabs.Add(detailsOnPlateNode);

               



                HolesOnPlateManager =  new DetailsOnPlateVmManager(doc, "", globalDetails, ct);
                // Hole tabs use flags (false, false), unlike the details-on-plate tabs (true,
                // false) and the stud tabs (true, true).
                HolesOnPlateManager.Add(new VerticalHolesElementVM(detailConfiguration.HolesOnPlates, ct, false, false, Ac.Mui.Localization.GetString("tabVerticalHoles"), tf));
                detailConfiguration.HolesOnPlates.AdditionalTabs.ForEach(t => {
                    HolesOnPlateManager.Add(new VerticalHolesElementVM(t, ct, false, false, string.Empty, tf));
                });
                

                HolesOnPlateManager.CreateRuleParameters();
                HolesOnPlateManager.UpdateNames(Ac.Mui.Localization.GetString("tabVerticalHoles"));

                var verticalHolesNode = new NameIRuleParameterProviderExtended(treeInfo.VertHolesElements.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(HolesOnPlateManager.ViewModels), "VerHoleElements", Visibility.Collapsed) {
                    ImageResourceName = treeInfo.VertHolesElements.ResourceImage };
                _treeTabs.Add(verticalHolesNode);



                // The stud details use a DetailOnStudVmManager rather than
                // DetailsOnPlateVmManager, but they are filled in the same main-then-additional
                // order.
                DetailsOnStudManager = new DetailOnStudVmManager(doc, "", globalDetails, ct);
                DetailsOnStudManager.Add(new VerticalHolesElementVM(detailConfiguration.DetailsOnStud, ct,  true, true, Ac.Mui.Localization.GetString("globalCaptionDetails"),tf));
                detailConfiguration.DetailsOnStud.AdditionalTabs.ForEach(t => {
                    DetailsOnStudManager.Add(new VerticalHolesElementVM(t, ct,true,true, string.Empty, tf));
                });



                DetailsOnStudManager.CreateRuleParameters();
                // Unlike the plate and hole managers, UpdateNames is called here without a
                // caption.
                DetailsOnStudManager.UpdateNames();

                var detailsOnStudNode = new NameIRuleParameterProviderExtended(treeInfo.DetailsOnStud.DisplayName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(DetailsOnStudManager.ViewModels), "DetailsOnStud", Visibility.Collapsed) {
                    ImageResourceName = treeInfo.DetailsOnStud.ResourceImage };
                _treeTabs.Add(detailsOnStudNode);

                #region Additional Detail Manager

                var newName = Ac.Mui.Localization.GetString("globalCaptionAdditionalDetailsTab");

                AdditionalDetailsManager = new AdditionalDetailVmManager();

                // Additional details have no main tab: only AdditionalTabs entries become view
                // models, each starting with an empty name. If the list is empty, the node below
                // still gets built, with no children.
                detailConfiguration.AdditionalDetails.AdditionalTabs.ForEachExt(t => {
                    AdditionalDetailsManager.Add(new AdditionalDetailsVM(t, string.Empty));
                });

                // This manager receives doc, globalDetails and ct when its rule parameters are
                // created, not in its constructor as the other managers do.
                AdditionalDetailsManager.CreateRuleParameters(doc, "", globalDetails, ct);
                AdditionalDetailsManager.UpdateNames();

                var additionalDetailsNode = new NameIRuleParameterProviderExtended(newName, new ObservableCollectionEx<IRuleParameterExtendedProvider>(AdditionalDetailsManager.ViewModels), "AdditionalDetails", Visibility.Collapsed) {
                    ImageResourceName = treeInfo.DetailsOnStud.ResourceImage};
                _treeTabs.Add(additionalDetailsNode);

                #endregion



                
                // Runs once all four nodes are in _treeTabs, so each node's vertical list items
                // are set from its complete provider collection.
                _treeTabs.ForEachExt(x5 => {
                    x5.SetVerticalListViewItems();
                });


                // Tab names are applied last, from the material type passed in, after every node
                // exists.
                TreeInfo.SetTabNames(TreeTabs, mt);
            }
            catch { }
        }

        /// <summary>
        /// Public entry point for property-change events. Senders that are not
        /// RuleParameterExtended are ignored, and any exception from the dispatch is swallowed.
        /// </summary>
        public void PropertyChanged(object sender,
            PropertyChangedEventArgs e) {
            try {
                var senderRuleStud = (sender) as RuleParameterExtended;
                if (senderRuleStud==null)  return;

                PropertyChanged(senderRuleStud);


            }
            catch {
            }
        }

        /// <summary>
        /// Dispatches on the parameter name. The names checked are exact strings, so a renamed
        /// parameter falls through to the generic copy branch at the end.
        /// </summary>
        private void PropertyChanged(RuleParameterExtended rp) {
            // For the stud checkbox, the fourth argument is true in both branches and the fifth
            // false. The first and third arguments follow the checkbox value, so checked gives
            // (true, false, true, true, false) and unchecked gives (false, false, false, true,
            // false).
            if (rp.Name == "UseForAllFramingElementsStud") {

                if (rp.GetValueBoolean()) {
                    CopyValuesSetReadOnly(true, false, true,true,false);
                }else {
                    CopyValuesSetReadOnly(false, false, false, true, false);
                }
            }else if (rp.Name == "UseForAllFramingElementsPlate") {
                if (rp.GetValueBoolean()) {
                    CopyValuesSetReadOnly(true, false, true, false, true);
                } else {
                    CopyValuesSetReadOnly(false, false, false, false,true);
                }
            } else if (rp.Name == "ruleConfigurationType") {
                try {
                    // The parameter's string value must match a ConfigurationType member name. If
                    // it does not, Enum.Parse throws, the outer catch swallows it, and nothing is
                    // refreshed.
                    var ct = (ConfigurationType)Enum.Parse(typeof(ConfigurationType), rp.GetValueString());
                    try {
                        // If the material parameter is missing or does not parse, First or
                        // Enum.Parse throws into the empty catch, and mt stays Undefined.
                        var mt = StructuralMaterialType.Undefined;
                        try {
                            mt = (StructuralMaterialType)Enum.Parse(typeof(StructuralMaterialType), CommonSettingsVm.VerticalAndHorizontalElementsRules.GroupParameters.First(x => x.Name == "CommonTypeInfoBaseruleMaterial").GetValueString());
                        } catch {
                        }
                        
                        // When a multi-config controller is attached it does the refresh, and the
                        // _refreshControls callback from the constructor is used only when it is
                        // absent.
                        if (FormMultiConfigController!=null) {
                            FormMultiConfigController.RefreshControls(ct, mt);
                        }else {
                            _refreshControls?.Invoke(ct, mt);
                        }
                    }
                    catch {
                    }

                }
                catch {
                }
            } else if (rp.Name== "CommonTypeInfoBaseruleDepthByCore") {
                // b1 and b2 are the results UpdateBoolean gives for the two "use for all" flags,
                // with false as the fallback argument. For example, stud true and plate false
                // gives b3 = true and the call (true, true, true, true, false).
                var b1 = CommonSettingsVm.VerticalAndHorizontalElementsRules.GroupParameters.UpdateBoolean("UseForAllFramingElementsStud",false);
                var b2 = CommonSettingsVm.VerticalAndHorizontalElementsRules.GroupParameters.UpdateBoolean("UseForAllFramingElementsPlate",false); 
                
                var b3 = b1 || b2;

                CopyValuesSetReadOnly(true, true, b3, b1, b2);
            } else if (rp.Name == "CommonTypeInfoBaseruleMaterial") {
                try {
                    // A material string that does not parse skips all of the refresh below,
                    // including CC.
                    var mt = (StructuralMaterialType)Enum.Parse(typeof(StructuralMaterialType), rp.GetValueString());
                    try {
                        // The material value is copied to both the stud (first flag) and plate
                        // (second flag) groups before the controls are rebuilt.
                        CopyValuesSetChanged("ruleMaterial",true, true);

                        if (FormMultiConfigController != null) {
                            // ConfigurationType.NONE is passed with the new material here, whereas
                            // the configuration branch above passes the parsed type.
                            FormMultiConfigController.RefreshControls(ConfigurationType.NONE, mt);
                        } else {
                            _refreshControls?.Invoke(ConfigurationType.NONE, mt);
                        }
                    }
                    catch {
                    }
                    // Kept in its own try so that CC is refreshed even when the copy or the form
                    // refresh above failed.
                    try {
                        CC?.RefreshControls(mt);
                    } catch {
                    }
                }
                catch {
                }
            }
            else {
                try {
                    // Strips the common prefix to get the target property name; for example
                    // "CommonTypeInfoBaseruleDepth" becomes "ruleDepth". Any name containing the
                    // horizontal beam-type group marker is forced to "ruleBeamType" instead.
                    var nameOfProperty = rp.Name.Replace("CommonTypeInfoBase", ""); 
                    if(rp.Name.Contains("GroupHorizontalCommonTyperuleBeamType")) nameOfProperty = "ruleBeamType";

                    // The stud and plate copies are checked independently, so with both flags true
                    // the value is copied twice, once per group.
                    var isVerticalBeamTypes= CommonSettingsVm.VerticalAndHorizontalElementsRules.GroupParameters.UpdateBoolean("UseForAllFramingElementsStud",false);
                    if (isVerticalBeamTypes) {
                        CopyValuesSetChanged(nameOfProperty,true, false);
                    }
                    var isPlankBeamTypes= CommonSettingsVm.VerticalAndHorizontalElementsRules.GroupParameters.UpdateBoolean("UseForAllFramingElementsPlate",false);
                    if (isPlankBeamTypes) {
                        CopyValuesSetChanged(nameOfProperty, false, true);
                    }
                }
                catch {
                }
            }
        }

        /// <summary>
        /// Rebuilds tree info after the configuration type changes. The material comes from the
        /// current settings, and the window's mark configuration is swapped for ct first.
        /// </summary>
        private void ReInitByConfigurationType(ConfigurationType ct) {
            try {
                var mt = GetCurrentStructuralMaterialType();
                _formWindow.MarkConf = MarkConfig.GetConfig(ct);


                // This local treeInfo hides the field of the same name set in the constructor. The
                // default built from _frameType and mt is kept for Wood, Steel, SecondaryFrame and
                // any other type not listed below.
                var treeInfo = new TreeNodesInfoVM(_frameType, mt);
                switch (ct) {
                    case ConfigurationType.VerticalSiding:
                        treeInfo = TreeNodesInfoVM.GetVerticalSidingInfo(_frameType);
                        break;
                    case ConfigurationType.Siding:
                        treeInfo = TreeNodesInfoVM.GetSidingInfo(_frameType);
                        break;
                    case ConfigurationType.Batting:
                        treeInfo = TreeNodesInfoVM.GetBattenInfo(_frameType);
                        break;
                    case ConfigurationType.WoodNailer:
                        // WoodNailer is the only factory call that also receives the configuration
                        // type.
                        treeInfo = TreeNodesInfoVM.GetNailerInfo(_frameType, ct);
                        break;
                    case ConfigurationType.WoodLog:
                        treeInfo = TreeNodesInfoVM.GetLogInfo(_frameType);
                        break;
                }


                try {
                    // Types not named in either group, such as NONE, skip this switch. For them
                    // only the mark configuration and SetTabNames below take effect.
                    switch (ct) {
                        case ConfigurationType.Wood:
                        case ConfigurationType.Steel:
                        case ConfigurationType.WoodNailer:
                        case ConfigurationType.SecondaryFrame:
                            

                            // When _defaultsFrameInfo is null, nothing in this group changes the
                            // tree.
                            if (_defaultsFrameInfo != null) {
                                _defaultsFrameInfo.DefaultVerticalStudsInfo.IsVisible = true;
                                // treeInfo is copied into TreeInfo first, and TreeInfo then into
                                // TreeTabs, so the tabs receive the newly chosen info.
                                treeInfo.SetTo(TreeInfo);
                                TreeInfo.SetTo(TreeTabs);
                                
                                try {
                                    // First throws when no tab is tagged "Nogging". The empty
                                    // catch then skips renaming the nogging group.
                                    var ruleVertNoggings = TreeTabs.First(x => x.TAG == "Nogging");

                                    if (ruleVertNoggings!=null) {
                                        var pro = ruleVertNoggings.RuleParamProvider.First(x => x.TAG == "Nogging");
                                        if (pro != null) pro.GroupName = TreeInfo.Nogging.DisplayName;
                                    }
                                }
                                catch {
                                }
                            }

                            break;
                        case ConfigurationType.WoodLog:
                        case ConfigurationType.Siding:
                        case ConfigurationType.Batting:
                        case ConfigurationType.VerticalSiding:
                            if (_defaultsFrameInfo != null) {
                                try {
                                    // Each nogging manager is reset for the new type and material.
                                    // The null-conditional calls skip managers that were never
                                    // created, but one throwing call stops the ones after it
                                    // inside this try.
                                    StandartNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                    VerticalNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                    VerticalFreeNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                    CutOpeningNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                }
                                catch {
                                }
                                
                                treeInfo.SetTo(TreeInfo);
                                TreeInfo.SetTo(TreeTabs);
                                try {
                                    var ruleVertNoggings = TreeTabs.First(x => x.TAG == "Nogging");

                                    var pro = ruleVertNoggings?.RuleParamProvider.First(x => x.TAG == "Nogging");
                                    if (pro != null) pro.GroupName = TreeInfo.Nogging.DisplayName;
                                }
                                catch {
                                }
                            }

                            break;
                    }
                }
                catch {
                }

                // Tab names are reapplied for every configuration type unless an earlier statement
                // outside the inner trys threw.
                TreeInfo.SetTabNames(TreeTabs, mt);
            }
            catch {
            }

        }

        /// <summary>
        /// Rebuilds one nogging view model for a configuration and material. _defaultsFrameInfo
        /// must be non-null, because its dereference on the next line is outside any try.
        /// </summary>
        private void SetNoggings(NoggingInfoVM noggingInfoVm, ConfigurationType ct, StructuralMaterialType mt, bool isFreeVerticalNoggings) {
            // Free vertical noggings are forced to zero bays before the rule parameters are
            // created, so the new parameters start from that count.
            if (isFreeVerticalNoggings) noggingInfoVm._base1.NumberOfBays = 0;

            noggingInfoVm.CreateRuleParameters(_doc, "", _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt, false);
            try {
                try {
                    // Replays a property change for the insert rule, with null arguments, as if
                    // the user had edited it. It has its own try, so a missing
                    // "insertNoggings_Rule" parameter does not stop the beam-type replay below.
                    noggingInfoVm.PropertyChangedMy(
                        noggingInfoVm.RuleParameters.First(x => x.Name == "insertNoggings_Rule"), null);
                }
                catch {
                }

                // The beam-type parameter name is the group name plus "ruleBeamType"; for a group
                // named "Nogging" that is "Noggingrulebeamtype" with the exact casing
                // "NoggingruleBeamType".
                noggingInfoVm.PropertyChangedMy(
                    noggingInfoVm.RuleParameters.First(x => x.Name == noggingInfoVm._base1.GroupName + "ruleBeamType"), null);
            }
            catch {
            }
        }

        /// <summary>
        /// Works like ReInitByConfigurationType, with two differences in the Wood, Steel,
        /// WoodNailer and SecondaryFrame group. That group updates the tree even when
        /// _defaultsFrameInfo is null, and it never sets DefaultVerticalStudsInfo.IsVisible.
        /// </summary>
        private void ReInitByConfigurationTypeOp(ConfigurationType ct)
        {
            try
            {
                var mt = GetCurrentStructuralMaterialType();
                _formWindow.MarkConf = MarkConfig.GetConfig(ct);


                TreeNodesInfoVM treeInfo = new TreeNodesInfoVM(_frameType, mt);
                switch (ct)
                {
                    case ConfigurationType.VerticalSiding:
                        treeInfo = TreeNodesInfoVM.GetVerticalSidingInfo(_frameType);
                        break;
                    case ConfigurationType.Siding:
                        treeInfo = TreeNodesInfoVM.GetSidingInfo(_frameType);
                        break;
                    case ConfigurationType.Batting:
                        treeInfo = TreeNodesInfoVM.GetBattenInfo(_frameType);
                        break;
                    case ConfigurationType.WoodNailer:
                        treeInfo = TreeNodesInfoVM.GetNailerInfo(_frameType, ct);
                        break;
                    case ConfigurationType.WoodLog:
                        treeInfo = TreeNodesInfoVM.GetLogInfo(_frameType);
                        break;
                }

                try
                {
                    switch (ct)
                    {
                        case ConfigurationType.Wood:
                        case ConfigurationType.Steel:
                        case ConfigurationType.WoodNailer:
                        case ConfigurationType.SecondaryFrame:
                            treeInfo.SetTo(TreeInfo);
                            TreeInfo.SetTo(TreeTabs);

                            try
                            {
                                // FirstOrDefault returns null when no tab is tagged "Nogging", so
                                // the rename is skipped by the null checks rather than through an
                                // exception.
                                var ruleVertNoggings = TreeTabs.FirstOrDefault(x => x.TAG == "Nogging");

                                if (ruleVertNoggings != null)
                                {
                                    var pro = ruleVertNoggings.RuleParamProvider.FirstOrDefault(x => x.TAG == "Nogging");
                                    if (pro != null) pro.GroupName = TreeInfo.Nogging.DisplayName;
                                }
                            }
                            catch
                            {
                            }

                            break;
                        case ConfigurationType.WoodLog:
                        case ConfigurationType.Siding:
                        case ConfigurationType.Batting:
                        case ConfigurationType.VerticalSiding:
                            // For WoodLog, Siding, Batting and VerticalSiding, a null
                            // _defaultsFrameInfo still leaves the tree unchanged, as in the non-Op
                            // method.
                            if (_defaultsFrameInfo != null)
                            {
                                try
                                {
                                    StandartNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                    VerticalNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                    VerticalFreeNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                    CutOpeningNoggingsManager?.SetNoggings(_doc, _defaultsFrameInfo.DefaultVerticalStudsInfo.MaterialClassTypes, ct, mt);
                                }
                                catch
                                {
                                }

                                treeInfo.SetTo(TreeInfo);
                                TreeInfo.SetTo(TreeTabs);
                                try
                                {
                                    // This group still uses First, so a missing "Nogging" tab or
                                    // provider throws and the empty catch skips the rename.
                                    NameIRuleParameterProviderExtended ruleVertNoggings = TreeTabs.First(x => x.TAG == "Nogging");

                                    var pro = ruleVertNoggings?.RuleParamProvider.First(x => x.TAG == "Nogging");
                                    if (pro != null) pro.GroupName = TreeInfo.Nogging.DisplayName;
                                }
                                catch
                                {
                                }
                            }

                            break;
                    }
                }
                catch
                {
                }

                // Tab names are reapplied last with the current material, for every configuration
                // type, including the ones that matched neither case group.
                TreeInfo.SetTabNames(TreeTabs, mt);
            }
            catch
            {
            }

        }
    }

}
