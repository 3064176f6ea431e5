/*
 * Builds the rule-parameter view models for V-type wall joins in the default framing
 * configuration, and writes the user's choices back. VJoinInfoVm fills its rule-parameter list
 * from a DefaultFrameInfo: a hidden end-type choice, end offsets, link-to-wall settings, and, for
 * non-default connections, a wall type mapping entry. Its UpdateFromRuleParameters overloads parse
 * the chosen end type back into the connection config or into an end segment. VJoinsVmManager
 * creates the V and VI wall-type managers and the free-end outer and inner view models, orders
 * them as tabs, and passes each update or action on to every group. Rule parameters must be
 * created before any update, because the update finds "ruleVJoinType" by name.
 */
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.Configuration;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.V;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using System.ComponentModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.CollectionExtensions;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using System.Windows.Markup;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    public class VJoinInfoVm : RotatableConnectionBaseVM
    {
        /// <summary>
        /// Passed to Init when parameters are built; UpdateFromRuleParameters without a segment
        /// overwrites its ConnectionJoinType.
        /// </summary>
        private readonly RotatableConnectionBase _connectionConfig;
        /// <summary>
        /// The constructor always assigns this field, so the V initialiser never survives
        /// construction.
        /// </summary>
        private readonly WallJoinType _vJoinType = WallJoinType.V;

        public VJoinInfoVm(RotatableConnectionBase connectionConfig, WallJoinType vJoinType, TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator) : base(typesFilter, extendEndsEnabled, eventAggregator,null)
        {
            _connectionConfig = connectionConfig;
            _vJoinType = vJoinType;
            GroupName = "V Connections";
            StudsType = StudType.VJoinStud;
            // TAG is the enum name of the join type, for example "VFE" for the free outer view
            // model built by VJoinsVmManager.
            TAG = vJoinType.ToString();
        }

        public void CreateRuleParameters(ConnectionConfigAndSelectedWallTypes vConnection, ConnectionConfigAndSelectedHostObjectTypeVm wallTypesVm, DefaultFrameInfo dfi, Autodesk.Revit.DB.Document doc2, BeamTypesCahce beamCache2, ConfigurationType ct2)
        {
            CreateRuleParameters(dfi, doc2, beamCache2, ct2,false);

            // Only non-default connections get the wall type mapping. It goes in at index 0 so it
            // comes before every other parameter, and the tab colour is refreshed at once.
            if (vConnection.IsDefault == false)
            {
                RuleParameters.Insert(0,new RuleParameterExtended() {Name="TConnectionWallTypeMapping",ValueObject = wallTypesVm});
                UpdateTabColor();
            }
        }

        public void UpdateTabColor()
        {
            try
            {
                // The null-conditional keeps a missing mapping parameter from throwing. The header
                // turns Green only when a mapping exists and at least one wall type in it is
                // selected; otherwise it is Normal. Any exception is swallowed and the colour
                // stays as it was.
                var wallTypesVm =RuleParameters.FindParameter("TConnectionWallTypeMapping")?.ValueObject as ConnectionConfigAndSelectedHostObjectTypeVm;
                if (wallTypesVm != null)
                {
                    if (wallTypesVm.SelectedTypes.Items.Any(x => x.IsSelected)) 
                        { CustomTabHeaderColor = CustomTabControlHeaderColor.Green; return; }
                }

                CustomTabHeaderColor = CustomTabControlHeaderColor.Normal;
            }
            catch
            {
            }
        }

        public void CreateRuleParameters(DefaultFrameInfo dfi, Autodesk.Revit.DB.Document doc2, BeamTypesCahce beamCache2, ConfigurationType ct2,bool isInstanceConfiguration=false)
        {
            // The default wall frame's VEndType becomes the initially selected end type. This
            // holds for instance configurations too.
            FrameEndType jType = dfi.DefaultWallFrame.VEndType;
            StructuralMaterialType smt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            
            Init(doc2, beamCache2, ct2, _connectionConfig, smt, _vJoinType, isInstanceConfiguration);

            var ruleConnectionType = new RuleParameterExtended();
            ruleConnectionType.Name = "ruleVJoinType";
            ruleConnectionType.Caption = "    " + WallJoinTypeUtils.GetVJoinCaption(_vJoinType);


            // Every FrameEndType value allowed for this join type, configuration type and material
            // becomes an option keyed by its enum name. The option also carries the value's
            // description and a generated tag. The same name string is what Enum.Parse reads back
            // in UpdateFromRuleParameters.
            foreach (var v in Enum.GetValues(typeof(FrameEndType)))
            {
                var endType = (FrameEndType)v;

                if (FrameEndTypeUtils.IsConfigurationAllowed(endType,_vJoinType,ct,smt))
                {
                    ruleConnectionType.AddKeyValue(Enum.GetName(typeof(FrameEndType), endType), endType.GetDescription(), FrameEndTypeUtils.GenereateFrameEndTag(endType, _vJoinType));
                }
            }

            // The selection is stored as the enum name, so it matches the option keys added above.
            ruleConnectionType.ValueString = Enum.GetName(typeof(FrameEndType), jType);
            ruleConnectionType.SetDataType(typeof(string));
            // The end-type choice is kept in the list for reading back but is not shown.
            ruleConnectionType.IsVisible = false;

            _ruleParameters.Add(ruleConnectionType);

            CreateFrameEndOffsetRuleParameters(); 

            var tInfo = TJoinConfigurationBase.IsBlockingAndDistance(jType);
            tInfo.IsVJoin = true;

            CreateLinkToWallRuleParameters(dfi, true,false);

            ruleConnectionType.ValueString= ruleConnectionType.ValueString;
        }

        public void CreateRuleParameters(EndFrameSegment endSegment, Autodesk.Revit.DB.Document doc2, DefaultFrameInfo dfi, BeamTypesCahce beamCache2, ConfigurationType ct2)
        {
            // Restricts beam checks to beams in the segment's profile curve frame. When the
            // segment has no profile curve, null is passed.
            SetElementBelongsPredicate(endSegment.ProfileCurve?.GetBeamExistInFramePredicate());
            CreateRuleParameters(dfi, doc2, beamCache2, ct2,true);
        }

        /// <summary>
        /// Runs in order: link-to-wall, then end type, then offsets. The inner try means a missing
        /// ruleVJoinType (Find returns null) or an unparsable name leaves ConnectionJoinType
        /// unchanged. The offset update still runs in that case.
        /// </summary>
        public void UpdateFromRuleParameters() 
        {
            try
            {
                UpdateLinkToWallRuleParameters();

                try 
                {
                    var frameEndType = (FrameEndType)Enum.Parse(typeof(FrameEndType), _ruleParameters.ToList().Find(
                        x => (x.Name == "ruleVJoinType")).GetValueString());


                    _connectionConfig.ConnectionJoinType = frameEndType;
                }
                catch{}

                UpdateFrameEndOffsetRuleParameters();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same steps as the parameterless overload: link-to-wall, end type into the connection
        /// config, then offsets.
        /// </summary>
        public void UpdateFromRuleParameters(DefaultWallFrameInfo joinInfo)
        {
            try
            {
                UpdateLinkToWallRuleParameters();

                try
                {
                    var frameEndType = (FrameEndType)Enum.Parse(typeof(FrameEndType), _ruleParameters.ToList().Find(
                        x => (x.Name == "ruleVJoinType")).GetValueString());


                    _connectionConfig.ConnectionJoinType = frameEndType;
                }
                catch{}

                UpdateFrameEndOffsetRuleParameters();
            }
            catch
            {

            }
        }

        /// <summary>
        /// There is no try here, so a missing or unparsable end type throws to the caller. When
        /// called through VJoinsVmManagerSimple, that exception is caught.
        /// </summary>
        public void UpdateFromRuleParameters(EndFrameSegment endSegment)
        {
            UpdateLinkToWallRuleParameters();
            endSegment.EndType = (FrameEndType)Enum.Parse(typeof(FrameEndType), _ruleParameters.ToList().Find(
                x => (x.Name == "ruleVJoinType")).GetValueString());

            UpdateFrameEndOffsetRuleParameters();
        }

        /// <summary>
        /// Exceptions from the base handler are swallowed so a failing property change does not
        /// reach the sender.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.PropertyChangedMy(sender, e);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Groups the four V-join configurations: L outer, L inner, free outer and free inner.
    /// </summary>
    public class VJoinsVmManager
    {
        private readonly VJoinInfoVm _vFreeOuter;

        private readonly VJoinInfoVm _vFreeInner;

        private readonly VJoinsVmManagerSimple _vFreeOuterX;
        private readonly VJoinsVmManagerSimple _vFreeInnerX;
        /// <summary>
        /// Set only by Add and null until then, so UpdateFromRuleParameters with an EndFrameSegment
        /// throws if it is called before Add.
        /// </summary>
        public VJoinsVmManagerSimple InstanceModifyWallEnd { get; set; } = null; 

        private readonly VJoinsVmManagerWithWallTypes _vLOuter;
        private readonly VJoinsVmManagerWithWallTypes _vLInner;

        /// <summary>
        /// Leaves every readonly field null; GetTabs and the update methods need the other
        /// constructor.
        /// </summary>
        public VJoinsVmManager()
        {

        }

        public VJoinsVmManager(DefaultFrameInfo dfi, VConnectionConfigurations model, TypesFilter typesFilter, bool extendEndsIsEnabled, IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc)
        {
            // The outer L group uses WallJoinType.V and the inner L group uses VI.
            _vLOuter = new VJoinsVmManagerWithWallTypes(dfi,model.LOuter, typesFilter, extendEndsIsEnabled,eventAggregator, beamCache,doc,WallJoinType.V);
            _vLInner = new VJoinsVmManagerWithWallTypes(dfi, model.LInner, typesFilter, extendEndsIsEnabled, eventAggregator, beamCache, doc, WallJoinType.VI);

            _vFreeOuter = new VJoinInfoVm(model.VConnectionConfigFreeOuter, WallJoinType.VFE, typesFilter, extendEndsIsEnabled,eventAggregator);
            // Free-end parameters are built at once as non-instance configuration, using the
            // configuration type from DefaultCommonFramingSettings.
            _vFreeOuter.CreateRuleParameters(dfi, doc, beamCache, dfi.DefaultCommonFramingSettings.ConfigType,false);

            _vFreeInner = new VJoinInfoVm(model.VConnectionConfigFreeInner, WallJoinType.VFI, typesFilter, extendEndsIsEnabled , eventAggregator);
            _vFreeInner.CreateRuleParameters(dfi, doc, beamCache,dfi.DefaultCommonFramingSettings.ConfigType,false);

            // Each free-end view model is wrapped in a one-item simple manager so it goes through
            // the same execute and update paths as the L groups.
            _vFreeOuterX = new VJoinsVmManagerSimple();
            _vFreeOuterX.Add(_vFreeOuter);

            _vFreeInnerX = new VJoinsVmManagerSimple();
            _vFreeInnerX.Add(_vFreeInner);
        }
        
        /// <summary>
        /// Tab order is L outer, free outer, L inner, free inner.
        /// </summary>
        public List<RuleParameterProviderBase> GetTabs()
        {
            return new List<RuleParameterProviderBase>()
            {
                _vLOuter.GetTabs(),
                _vFreeOuter,
                _vLInner.GetTabs(),
                _vFreeInner
            }
                ;
        }

        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                // One try covers all four calls, so an exception in one group skips the groups
                // after it.
                _vLOuter.ExecuteOnRuleParameters(actionToExecute);
                _vLInner.ExecuteOnRuleParameters(actionToExecute);
                _vFreeOuterX.ExecuteOnRuleParameters(actionToExecute);
                _vFreeInnerX.ExecuteOnRuleParameters(actionToExecute);
            }
            catch
            {
            }
        }

        internal void UpdateFromRuleParameters(DefaultWallFrameInfo dfi)
        {
            // Each group has its own try, so a failure in one group still lets the others update.
            try { _vLOuter.UpdateFromRuleParameters(); } catch { }
            try { _vLInner.UpdateFromRuleParameters(); } catch { }
            try { _vFreeOuterX.UpdateFromRuleParameters(dfi); } catch { }
            try { _vFreeInnerX.UpdateFromRuleParameters(dfi); } catch { }
        }
        
        internal void UpdateFromRuleParameters(EndFrameSegment endSegment)
        {
            InstanceModifyWallEnd.UpdateFromRuleParameters(endSegment);
        }

        internal void Add(VJoinInfoVm modifyEnd)
        {
            // Replaces any earlier instance manager, so only the most recently added view model is
            // held.
            InstanceModifyWallEnd = new VJoinsVmManagerSimple();
            InstanceModifyWallEnd.Add(modifyEnd);
        }
    }

    public class VJoinsVmManagerSimple
    {
        /// <summary>
        /// The order of this list is the order in which every batch call below visits the view
        /// models.
        /// </summary>
        public List<VJoinInfoVm> ViewModels = new List<VJoinInfoVm>();


        public VJoinsVmManagerSimple()
        {

        }

        public void Add(VJoinInfoVm vJoinInfo)
        {
            ViewModels.Add(vJoinInfo);
        }

        /// <summary>
        /// Rebuilds parameters as non-instance configuration; one failing view model stops the rest
        /// of the list.
        /// </summary>
        public void ReCreateRuleParameters(DefaultFrameInfo defaultsFrameInfo, Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            try
            {
                ViewModels.ForEach(x => x.CreateRuleParameters(defaultsFrameInfo, doc, beamCache, ct));
            }
            catch
            {
            }
        }

        internal void RetrigerBeamType()
        {
            try
            {
                foreach (var x in ViewModels)
                {
                    // Each view model's own parameters and group name are passed, so beam types
                    // are re-triggered per group.
                    Forms.DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(x.RuleParameters, x.GroupName);
                }
            }
            catch
            {
            }

        }

        internal void UpdateFromRuleParameters(EndFrameSegment endSegment)
        {
            try
            {
                ViewModels.ForEach(x => x.UpdateFromRuleParameters(endSegment));
            }
            catch
            {
            }            
        }

        internal void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo)
        {
            try
            {
                ViewModels.ForEach(x => x.UpdateFromRuleParameters(defaultWallFrameInfo));
            }
            catch
            {
            }           
        }
              
        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                // Hands each view model's RuleParameters collection to the action in list order;
                // an exception stops the remaining items.
                ViewModels.ForEach(x => actionToExecute(x.RuleParameters));
            }
            catch
            {
            }            
        }
    }
}
