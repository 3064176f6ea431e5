/*
 * Builds the join-editing part of the frame defaults window and writes the window's edited values
 * back into the frame model and the configuration store. The constructor sorts the given end or T
 * segments by join type into view models, groups them under tree tabs that are created only when
 * needed, then re-applies beam type parameters and the configuration type. UpdateTotalFrameModel
 * reads the view models back according to the framing mode given at construction, copies stud
 * spacing and offset values onto the frame's common wall info, and finally runs the V cut-end
 * pass. PersistConfig calls UpdateTotalFrameModel before handing the configuration to the cached
 * repository. Nearly every step swallows its own exceptions, so one failing view model does not
 * stop the ones after it.
 */
using System;
using GarveDex.Wpf.Extensions.Enums;
using System.Windows.Controls;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Autodesk.Revit.UI;
using System.Windows.Forms;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V;
using MessageBox = System.Windows.MessageBox;
using GarveDex.Wpf.Extensions.ObservableCollections;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;
using GarveDex.CollectionExtensions;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public partial class DefaultFrameInfoWPF
    {
        /// <summary>
        /// Chains to the constructor taking the host type and the frame's common filter before this
        /// body runs; the body then stores the segments, window, mode, frame and document that
        /// UpdateTotalFrameModel later reads.
        /// </summary>
        public DefaultFrameInfoWPF(List<EndOrTSegment> endOrTSegments, TotalFrame frame, Autodesk.Revit.DB.Document doc, FramingMode mode, MainWindow window, FrameHostType frameHostType) : this(frameHostType, frame.CommonWallFrameInfo.Filter)
        {
            _endOrTSegments = endOrTSegments;
            _formWindow = window;
            _mode = mode;
            _frame = frame;
            // _defaultsFrameInfo is the object that UpdateTotalFrameModel writes rule parameter
            // values into and that the one-argument PersistConfig saves.
            _defaultsFrameInfo = _frame.GetDefaultFrameInfo();
            _doc = doc;
            // One manager per join family collects the view models built in the loop, so
            // UpdateTotalFrameModel can write them back family by family.
            VJoinsManager = new VJoinsVmManager();
            LJoinsManager = new LJoinsVmManager();
            FreeJoinsManager = new FJoinsVmManager();
            _treeTabs = new ObservableCollectionEx<NameIRuleParameterProviderExtended>();
            // Tab view models start null and are created the first time a segment needs them, so a
            // tab exists only if at least one segment belongs to it. Tabs are added to _treeTabs
            // in the order their first segment occurs: segments V, L, V give tabs V then L.
            NameIRuleParameterProviderExtended lConnectionTreeVm = null;
            NameIRuleParameterProviderExtended freeJoinsVm = null;
            NameIRuleParameterProviderExtended vConnectionsVM = null;
            NameIRuleParameterProviderExtended TConnectionsVm = null;
            // Read once from the frame's tool settings and passed to every join view model built
            // below.
            var enableFormulasForWoodElements = frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
            for (int i = 0; i < endOrTSegments.Count; i++)
            {
                EndOrTSegment endOrTSegment = endOrTSegments[i];
                EndFrameSegment endSegment = endOrTSegment.EndSegment;
                TJoinInfo tSegment = endOrTSegment.TJoinInfo;

                #region LJoin
                // The type checks run in the order L, F, V, T, and only the first match applies,
                // so a join type that passes more than one check is handled by the earlier branch.
                // UpdateTotalFrameModel tests in the same order, so each segment is written back
                // through the same kind of view model it was built with.
                if (endOrTSegment.JoinType.IsLJoin())
                {
                    if (lConnectionTreeVm == null)
                    {
                        lConnectionTreeVm = new NameIRuleParameterProviderExtended(treeInfo.LConnection.DisplayName, treeInfo.LConnection.ResourceImage);
                        _treeTabs.Add(lConnectionTreeVm);
                    }
                    // L joins are built from the segment's connection config and receive the whole
                    // frame when creating their rule parameters.
                    var join = new LJoinInfoVm(endSegment.ConnectionConfig, endOrTSegment.JoinType, _typesFilter, enableFormulasForWoodElements, _eventAggregator);
                    join.CreateRuleParameters(endSegment, doc, frame, GLOBAL_SETTINGS.GlobalBeamsCache, frame.GetConfigurationType());
                    LJoinsManager.Add(join);

                    // The same instance is held by both LJoinsManager and the L tab.
                    lConnectionTreeVm.RuleParamProvider.Add(join);
                }
                #endregion

                #region Free joins
                else if (endOrTSegment.JoinType.IsFJoin())
                {
                    // Every free join goes into FreeJoinsManager; only the tab that shows it
                    // depends on the subtype tested next.
                    FJoinInfoWPF fjoin = new FJoinInfoWPF(endSegment.JoinType, _typesFilter, enableFormulasForWoodElements, _eventAggregator);
                    fjoin.CreateRuleParameters(endSegment, doc, frame, GLOBAL_SETTINGS.GlobalBeamsCache, frame.GetConfigurationType());
                    FreeJoinsManager.Add(fjoin);
                    // Butt T free joins are shown under the T tab, butt L free joins under the L
                    // tab, and all others under the free joins tab. The T and L tab objects are
                    // shared with the plain T and L branches, so whichever segment comes first
                    // creates them.
                    if (endOrTSegment.JoinType.IsTButt())
                    {
                        if (TConnectionsVm == null)
                        {
                            TConnectionsVm = new NameIRuleParameterProviderExtended(treeInfo.TConnection.DisplayName, treeInfo.TConnection.ResourceImage);
                            _treeTabs.Add(TConnectionsVm);
                        }
                        TConnectionsVm.RuleParamProvider.Add(fjoin);
                    }
                    else if (endOrTSegment.JoinType.IsButtLJoin())
                    {
                        if (lConnectionTreeVm == null)
                        {
                            lConnectionTreeVm = new NameIRuleParameterProviderExtended(treeInfo.LConnection.DisplayName, treeInfo.LConnection.ResourceImage);
                            _treeTabs.Add(lConnectionTreeVm);
                        }
                        lConnectionTreeVm.RuleParamProvider.Add(fjoin);
                    }
                    else
                    {
                        if (freeJoinsVm == null)
                        {
                            freeJoinsVm = new NameIRuleParameterProviderExtended(treeInfo.FConnection.DisplayName, treeInfo.FConnection.ResourceImage);
                            _treeTabs.Add(freeJoinsVm);
                        }
                        freeJoinsVm.RuleParamProvider.Add(fjoin);
                    }
                }
                #endregion

                #region VJoin
                else if (endOrTSegment.JoinType.IsVJoin())
                {
                    if (vConnectionsVM == null)
                    {
                        vConnectionsVM = new NameIRuleParameterProviderExtended(treeInfo.VConnection.DisplayName, treeInfo.VConnection.ResourceImage);
                        _treeTabs.Add(vConnectionsVM);
                    }
                    // Unlike the L and T view models, the V view model receives
                    // frame.DefaultFrameInfo rather than the frame itself when creating its rule
                    // parameters.
                    var join = new VJoinInfoVm(endSegment.ConnectionConfig, endOrTSegment.JoinType, _typesFilter, enableFormulasForWoodElements, _eventAggregator);
                    join.CreateRuleParameters(endSegment, doc, frame.DefaultFrameInfo, GLOBAL_SETTINGS.GlobalBeamsCache, frame.GetConfigurationType());
                    VJoinsManager.Add(join);
                    vConnectionsVM.RuleParamProvider.Add(join);
                }
                #endregion

                #region TJoin
                else if (endOrTSegment.JoinType.IsTJoin())
                {
                    if (TConnectionsVm == null)
                    {
                        TConnectionsVm = new NameIRuleParameterProviderExtended(treeInfo.TConnection.DisplayName, treeInfo.TConnection.ResourceImage);
                        _treeTabs.Add(TConnectionsVm);
                    }
                    // Each T segment replaces _tJoinInfo and _tJoinInfoVM, so after the loop both
                    // refer to the last T segment in the list. Every T view model is also kept by
                    // its segment index in _tJoinInfoVms and stays on the T tab.
                    _tJoinInfo = tSegment;
                    _tJoinInfoVM = new TJoinInfoVm(_typesFilter, enableFormulasForWoodElements, _eventAggregator);
                    // T view models create their rule parameters from the segment's TJoinInfo
                    // rather than its EndSegment.
                    _tJoinInfoVM.CreateRuleParameters(tSegment, doc, frame, GLOBAL_SETTINGS.GlobalBeamsCache, frame.GetConfigurationType());
                    _tJoinInfoVms[i] = _tJoinInfoVM;
                    TConnectionsVm.RuleParamProvider.Add(_tJoinInfoVM);
                }
                #endregion
            }
            // Set item sources after joins are added
            _treeTabs.ForEachExt(x => { x.SetVerticalListViewItems(); });

            #region Update rule parameters of beam types on start ups

            // Runs after the tabs are filled, so the beam type parameters of the view models
            // created above exist and can be re-applied.
            ReTriggerBeamTypesEndSegment();

            #endregion Update rule parameters of beam types on start ups

            // Applied last, once every join view model and tab exists.
            ReInitByConfigurationType(frame.GetConfigurationType());
        }


        /// <summary>
        /// Re-assigns the current beam type parameter values of the free join managers and of the T
        /// view model, so the logic in those setters runs again with the loaded values. Null
        /// managers are skipped, and any exception silently ends the remaining steps.
        /// </summary>
        void ReTriggerBeamTypesEndSegment()
        {
            try
            {
                FreeJoinsManager?.RetrigerBeamType();
                FreeTJoinsManager?.RetrigerBeamType();


                // _tJoinInfoVM holds only the last T segment's view model, so only that one is
                // retriggered here.
                if (_tJoinInfoVM != null)
                    ReTriggerFrameJoinBeamTypes(_tJoinInfoVM.RuleParameters,_tJoinInfoVM.GroupName);
            }
            catch { }
        }



        /// <summary>
        /// Re-applies up to three beam type rule parameters found by name: the group-specific one,
        /// formed by appending "ruleBeamType" to groupName (group "Abc" gives "AbcruleBeamType"),
        /// then two fixed names. Each lookup has its own try, so a failure in one does not skip the
        /// others; a name with no match yields null, which RetriggerRuleParameter ignores.
        /// </summary>
        public static void ReTriggerFrameJoinBeamTypes(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName)
        {

            try
            {
                try { RetriggerRuleParameter(ruleParameters.FirstOrDefault(x => x.Name == $"{groupName}ruleBeamType")); } catch { }
                try { RetriggerRuleParameter(ruleParameters.FirstOrDefault(x => x.Name == "CommonTypeInfoBaseruleBeamType")); } catch { }
                try { RetriggerRuleParameter(ruleParameters.FirstOrDefault(x => x.Name == "LNonRotatableTyperuleBeamType")); } catch { }
            }
            catch { }
        }


        /// <summary>
        /// Setting ValueString to its own value makes the property setter run again with the
        /// unchanged value, so whatever the setter triggers happens again. Null parameters and
        /// exceptions are ignored.
        /// </summary>
        public static void RetriggerRuleParameter(RuleParameterExtended rp)
        {
            try
            {
                if (rp != null)
                    rp.ValueString = rp.ValueString;
            }
            catch { }
        }







        /// <summary>
        /// Saves the window's defaults object. The as cast yields null if _defaultsFrameInfo is not
        /// a FrameConfigurationInfo; the other overload's type test then fails and, with the
        /// default GUID, nothing is saved.
        /// </summary>
        internal void PersistConfig(Autodesk.Revit.DB.Document doc, string configurationFileName = "", bool isPredefinedConfig = true, string GUID = "X")
        {
            PersistConfig(doc, _defaultsFrameInfo as FrameConfigurationInfo, configurationFileName, isPredefinedConfig, GUID);
        }

        /// <summary>
        /// The GUID default "X" means keep the existing GUID; any other value triggers the CloneXML
        /// step and is then written onto the resulting object. Errors are shown in a message box
        /// instead of propagating to the caller.
        /// </summary>
        internal void PersistConfig(Autodesk.Revit.DB.Document doc, FrameConfigurationInfo frameConfigurationInfo, string configurationFileName = "", bool isPredefinedConfig = true, string GUID = "X")
        {
            try
            {
                if (GUID != "X")
                {
                    // From here on, the object returned by CloneXML, not the one passed in,
                    // receives the GUID and is persisted.
                    frameConfigurationInfo = ObjectCopier.CloneXML(frameConfigurationInfo);
                }

                // Also serves as the null check: a null configuration skips the whole save without
                // a message.
                if (frameConfigurationInfo is FrameConfigurationInfo frameInfo)
                {
                    // The predefined flag is changed only when a file name is given; with an empty
                    // or whitespace name, the object's existing flag is kept.
                    if (!String.IsNullOrWhiteSpace(configurationFileName))
                    {
                        frameInfo.IsPedefinedConfig = isPredefinedConfig;
                    }

                    if (GUID != "X")
                    {
                        frameInfo.GUID = GUID;
                    }

                    // Pushes the view models' current rule parameter values into
                    // _defaultsFrameInfo and _frame before the repository call.
                    UpdateTotalFrameModel(doc);
                    // A false result from TryPersist shows a localized failure caption; no status
                    // is returned to the caller.
                    if (!WallPlusConfigRepository.GetCachedConfigurationsRepository(true).TryPersist(frameInfo, configurationFileName))
                        MessageBox.Show(Ac.Mui.Localization.GetString("captionFailed"));
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Copies rule parameter values from the view models into the model objects, choosing what
        /// to update by the mode given to the constructor. Each section has its own try, so an
        /// exception ends only that section. The multiple-connections and non-T sections have no
        /// inner try; their exceptions are caught by the shared outer try, and the sections from
        /// ModifyTJoin onward still run. The V cut-end pass at the end runs in every mode.
        /// </summary>
        public void UpdateTotalFrameModel(Autodesk.Revit.DB.Document doc)
        {

            try
            {
                #region modify         

                try
                {
                    // In Modify mode, a failure in any nogging manager or in UpdateDetails skips
                    // the rest of this block, since they share one try. The bracing, settings and
                    // frame-end calls each have their own try, so they do not stop one another.
                    if (_mode == FramingMode.Modify)
                    {
                        StandartNoggingsManager.UpdateFromRuleParameters(doc);
                        VerticalNoggingsManager.UpdateFromRuleParameters(doc);
                        VerticalFreeNoggingsManager?.UpdateFromRuleParameters(doc);
                        CutOpeningNoggingsManager.UpdateFromRuleParameters(doc);
                        UpdateDetails(doc);
                        try { _bracingInfoVM.UpdateFromRuleParameters(doc); } catch { }
                        try { _bracingCornerInfoVM.UpdateFromRuleParameters(doc); } catch { }
                        try { _bracingGroupInfoVM.UpdateFromRuleParameters(doc); } catch { }
                        // The tool settings, type filter and configuration filter updates share
                        // one try, so an exception in an earlier call skips the later ones.
                        try
                        {
                            instanceToolSettingsVM?.UpdateFromRuleParameters(doc);
                            typeToolSettingsVM?.UpdateFromRuleParameters(doc);
                            _filterTypesVm?.UpdateRuleParameters();
                            _configurationsFilter?.Update();
                        }
                        catch { }

                        try
                        {
                            _bothFrameEndsModifyVm?.UpdateFromRuleParameters();
                        }
                        catch { }
                    }
                }
                catch { }

                #endregion modify

                #region frame

                try
                {
                    // Frame mode updates tool settings, common settings, type filter, noggings,
                    // details and bracing. Unlike Modify, the tool settings and filter view models
                    // here are called without null checks, so a missing one throws and skips every
                    // later step in this block.
                    if (_mode == FramingMode.Frame)
                    {
                        instanceToolSettingsVM.UpdateFromRuleParameters(doc);
                        typeToolSettingsVM.UpdateFromRuleParameters(doc);
                        _configurationsFilter?.Update();
                        // The instance tool settings are refreshed from the form first; their Base
                        // object is then placed on the default wall frame and persisted, so the
                        // frame defaults and the saved settings refer to the same object.
                        _defaultsFrameInfo.DefaultWallFrame.ToolsSettings = instanceToolSettingsVM.Base;
                        instanceToolSettingsVM.Base.Persist();
                        CommonSettingsVm.UpdateFromRuleParameters(doc);
                        _filterTypesVm.UpdateRuleParameters();
                        StandartNoggingsManager.UpdateFromRuleParameters(doc);
                        VerticalNoggingsManager.UpdateFromRuleParameters(doc);
                        VerticalFreeNoggingsManager?.UpdateFromRuleParameters(doc);
                        CutOpeningNoggingsManager.UpdateFromRuleParameters(doc);
                        try { DetailsOnPlateManager?.UpdateFromRuleParameters(doc); } catch { }
                        try { DetailsOnStudManager?.UpdateFromRuleParameters(doc); } catch { }
                        try { AdditionalDetailsManager?.UpdateFromRuleParameters(doc); } catch { }
                        try { _bracingInfoVM.UpdateFromRuleParameters(doc); } catch { }
                        try { _bracingCornerInfoVM.UpdateFromRuleParameters(doc); } catch { }
                        try { _bracingGroupInfoVM.UpdateFromRuleParameters(doc); } catch { }

                    }   
                }
                catch { }
                #endregion frame
                #region ModifyBracing

                // In ModifyBracing mode, only the main bracing view model is written back.
                try
                {
                    if (_mode == FramingMode.ModifyBracing)
                    {
                        _bracingInfoVM.UpdateFromRuleParameters(doc);
                    }
                }
                catch { }


                #endregion ModifyBracing
                #region ModifyMultipleConnection
                // Walks the same segment list the constructor used and writes each segment's
                // values back through the manager of its join family, passing that segment so its
                // own settings are updated.
                if (_mode == FramingMode.ModifyMultipleConnections)
                {
                    for (int i = 0; i < _endOrTSegments.Count; i++)
                    {
                        EndOrTSegment endOrTSegment = _endOrTSegments[i];
                        EndFrameSegment endSegmentInfo = endOrTSegment.EndSegment;
                        if (endOrTSegment.JoinType.IsLJoin())
                        {
                            LJoinsManager.UpdateFromRuleParameters(endSegmentInfo);
                        }
                        else if (endOrTSegment.JoinType.IsFJoin())
                        {
                            FreeJoinsManager.UpdateFromRuleParameters(endSegmentInfo, doc);
                        }
                        else if (endOrTSegment.JoinType.IsVJoin())
                        {
                            VJoinsManager.UpdateFromRuleParameters(endSegmentInfo);
                        }
                        else if (endOrTSegment.JoinType.IsTJoin())
                        {
                            // Each T segment is updated from the view model built for it.
                            if (_tJoinInfoVms.TryGetValue(i, out var tJoinVm))
                                tJoinVm.UpdateFromRuleParameters(endOrTSegment.TJoinInfo, doc);
                        }
                    }
                }
                #endregion ModifyMultipleConnection

                #region ModifyNonTJoin
                // Handles the single segment held in _endSegment. T joins are not checked here
                // because ModifyTJoin is a separate mode handled below.
                if (_mode == FramingMode.ModifyNonTJoin)
                {
                    if (_endSegment.JoinType.IsLJoin())
                    {
                        LJoinsManager.UpdateFromRuleParameters(_endSegment);
                    }
                    else if (_endSegment.JoinType.IsFJoin())
                    {
                        FreeJoinsManager.UpdateFromRuleParameters(_endSegment, doc);
                    }
                    else if (_endSegment.JoinType.IsVJoin())
                    {
                        VJoinsManager.UpdateFromRuleParameters(_endSegment);
                    }
                }

                #endregion ModifyNonTJoin
            }
            catch { }

            #region ModifyTJoin
            try
            {
                // Uses _tJoinInfo and _tJoinInfoVM, which the constructor leaves pointing at the
                // last T segment in its list; with exactly one T segment, this writes that segment
                // back.
                if (_mode == FramingMode.ModifyTJoin)
                {
                    _tJoinInfoVM.UpdateFromRuleParameters(_tJoinInfo, doc);
                }
            }
            catch { }


            #endregion ModifyTJoin

            #region ModifyHorizontal

            try
            {
                if (_mode == FramingMode.ModifyHorizontal)
                {
                    // In this mode, only the horizontal additional element view model is written
                    // back.
                    _horAdditionalElementInfoVM.UpdateFromRuleParameters(doc);
                }
            }
            catch { }

            #endregion ModifyHorizontal

            #region ModifyBraceGroup

            try
            {
                if (_mode == FramingMode.ModifyBraceGroup)
                {
                    _bracingGroupInfoVM.UpdateFromRuleParameters(doc);
                }
            }
            catch { }

            #endregion ModifyBraceGroup

            #region ModifyVertical
            try
            {
                if (_mode == FramingMode.ModifyVertical)
                {
                    // In this mode, only the vertical additional element view model is written
                    // back.
                    _verAdditionalElementInfoVM.UpdateFromRuleParameters(doc, false);
                }
            }
            catch { }
            #endregion ModifyVertical

            #region frame
            try
            {
                // Frame and Modify modes share this and the next sections. Plates are updated in
                // their own try, so a plate failure does not block the stud spacing copy.
                if (_mode == FramingMode.Frame || _mode == FramingMode.Modify) { _plateVmsManager?.Update(); }
            }
            catch { }
            try
            {
                if (_mode == FramingMode.Frame || _mode == FramingMode.Modify)
                {
                    // The studs info is refreshed from its rule parameters first; its spacing
                    // values are then copied onto the frame's common wall info. The copy is
                    // skipped when _frame is null.
                    _defaultsFrameInfo.DefaultVerticalStudsInfo.UpdateFromRuleParameters(doc);
                    if (_frame != null)
                    {
                        _frame.CommonWallFrameInfo.DGL1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                        _frame.CommonWallFrameInfo.SameStartEndOffset = _defaultsFrameInfo.DefaultVerticalStudsInfo.SameStartEndOffset;
                        _frame.CommonWallFrameInfo.StudSpacingType = _defaultsFrameInfo.DefaultVerticalStudsInfo.StudSpacingType;
                        _frame.CommonWallFrameInfo.FirstStudSpacingType = _defaultsFrameInfo.DefaultVerticalStudsInfo.FirstStudSpacingType;
                        _frame.CommonWallFrameInfo.Spacing = _defaultsFrameInfo.DefaultVerticalStudsInfo.Spacing;
                        // DGL1 receives the same value in every listed case; only DGR1 depends on
                        // the spacing type. With Both, DGR1 takes the DGL1 value so both sides
                        // match: DGL1 = 600 gives DGR1 = 600, whatever the studs info's own DGR1
                        // holds. A spacing type not listed leaves DGR1 unchanged.
                        switch (_defaultsFrameInfo.DefaultVerticalStudsInfo.StudSpacingType)
                        {
                            case SpacingType.Start:
                            case SpacingType.ElementInCenter:
                            case SpacingType.SpacingInCenter:
                            case SpacingType.LastCentered:
                                _frame.CommonWallFrameInfo.DGL1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                                _frame.CommonWallFrameInfo.DGR1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGR1;
                                break;
                            case SpacingType.Both:
                                _frame.CommonWallFrameInfo.DGL1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                                _frame.CommonWallFrameInfo.DGR1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                                break;
                            case SpacingType.End:
                            case SpacingType.FirstCentered:
                                _frame.CommonWallFrameInfo.DGL1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGL1;
                                _frame.CommonWallFrameInfo.DGR1 = _defaultsFrameInfo.DefaultVerticalStudsInfo.DGR1;
                                break;
                        }
                    }
                }
            }
            catch { }

            try
            {
                if (_mode == FramingMode.Frame || _mode == FramingMode.Modify)
                {
                    // Common wall info and ridges share one try, so a failure in the common info
                    // skips the ridge update.
                    _defaultsFrameInfo.DefaultWallCommonInfo.UpdateFromRuleParameters(doc);
                    _ridgeVmsManager?.Update();
                }
            }
            catch { }
            try
            {
                if (_mode == FramingMode.Frame || _mode == FramingMode.Modify)
                {
                    // Offsets are refreshed; then the four offsets and their four matching
                    // not-on-frame-plane flags are copied onto the frame's common info, but only
                    // when _frame is set.
                    _defaultsFrameInfo.DefaultWallOffsetsInfo.UpdateFromRuleParameters(doc);
                    if (_frame != null)
                    {
                        _frame.CommonWallFrameInfo.BottomOffset = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.BottomOffset;
                        _frame.CommonWallFrameInfo.BottomSlopedOffset = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.BottomSlopedOffset;
                        _frame.CommonWallFrameInfo.TopOffset = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.TopOffset;
                        _frame.CommonWallFrameInfo.TopSlopedOffset = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.TopSlopedOffset;
                        _frame.CommonWallFrameInfo.BottomOffsetIsNotOnFramePlane = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.BottomOffsetIsNotOnFramePlane;
                        _frame.CommonWallFrameInfo.BottomSlopedOffsetIsNotOnFramePlane = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.BottomSlopedOffsetIsNotOnFramePlane;
                        _frame.CommonWallFrameInfo.TopOffsetIsNotOnFramePlane = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.TopOffsetIsNotOnFramePlane;
                        _frame.CommonWallFrameInfo.TopSlopedOffsetIsNotOnFramePlane = _defaultsFrameInfo.DefaultWallOffsetsInfo.Offsets.TopSlopedOffsetIsNotOnFramePlane;
                    }
                }
            }
            catch { }

            try
            {
                // Frame mode writes the join managers back into the defaults: L, T and free T
                // without a segment, and free and V joins against DefaultWallFrame. The connection
                // modify modes above use the per-segment overloads instead.
                if (_mode == FramingMode.Frame)
                {
                    LJoinsManager?.UpdateFromRuleParameters();
                    TJoinsManager?.UpdateFromRuleParameters();
                    FreeTJoinsManager?.UpdateFromRuleParameters();
                    FreeJoinsManager?.UpdateFromRuleParameters(_defaultsFrameInfo.DefaultWallFrame, doc);
                    VJoinsManager?.UpdateFromRuleParameters(_defaultsFrameInfo.DefaultWallFrame);
                }
            }
            catch { }
            #endregion frame

            try
            {
                // Runs last and in every mode, on both the defaults and the frame, so it works on
                // the values written above. An exception while processing the defaults skips the
                // frame.
                IfDoNotMakePanelsThenVIsCutEnds trimer = new GarveDex.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V.IfDoNotMakePanelsThenVIsCutEnds();
                trimer.Process(_defaultsFrameInfo);
                trimer.Process(_frame);
            }
            catch { }

        }

        /// <summary>
        /// Each details manager is updated in its own try, so one that fails or is null is silently
        /// skipped without stopping the others.
        /// </summary>
        public void UpdateDetails(Autodesk.Revit.DB.Document doc)
        {
            try { HolesOnPlateManager.UpdateFromRuleParameters(doc); } catch { }
            try { DetailsOnPlateManager.UpdateFromRuleParameters(doc); } catch { }
            try { DetailsOnStudManager.UpdateFromRuleParameters(doc); } catch { }
            try { AdditionalDetailsManager.UpdateFromRuleParameters(doc); } catch { }
        }

        /// <summary>
        /// Writes back opening settings for a single opening config and for a joined opening
        /// config. When both are set, both run, single first.
        /// </summary>
        public void PersistDefaultSettingsOpening(Autodesk.Revit.DB.Document doc, bool persistToXML = true)
        {
            if (_openingConfig != null)
                PersistOpeningFromModifyOpeningConfigs(doc);
            if (_joinedOpeningConfig != null)
            {
                // The joined trimmer, opening, bottom trimmer and custom join updates are not
                // wrapped, so their exceptions reach the caller; only the top cripple update is
                // guarded.
                _joinedTrimmerVM.UpdateFromRuleParameters();
                _joinedOpeningVmsManager.UpdateFromRuleParameters();
                _joinedBottomTrimmerVm.UpdateFromRuleParameters();
                _joinedBottomTrimmerCustomVm.UpdateCustomJoinParameters();
                try { _joinedOpeningVmsManager.TopCripple.UpdateRuleParameters(); } catch { }
            }
        }
        public void PersistOpeningFromModifyOpeningConfigs(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                // Reads the material from the window's combo box by casting the selected
                // EnumerationMember's Value to StructuralMaterialType. With no selection, or an
                // item of another type, the access or cast throws, and the config keeps its
                // previous material.
                _openingConfig.MeterialType = (StructuralMaterialType)((EnumerationMember)_formWindow.cbMaterialType.SelectedItem).Value;
            }
            catch
            { }

            try
            {
                // The opening view models write into _openingConfig before the config refreshes
                // from its own rule parameters; if the first call throws, the second is skipped.
                _openingVmsManager.UpdateFromRuleParameters(_openingConfig, doc, null, false);
                _openingConfig.UpdateFromRuleParameters(doc);
            }
            catch { }
        }

        public FrameDetailsConfiguration DetailsConfiguration { get; set; }
    }
}
