/*
 * Builds and reads back the settings rows for one free wall end connection of a given join type,
 * which defaults to F. Each CreateRuleParameters overload fills the inherited rule parameter list
 * from one of three sources: the default frame configuration, a per-wall-type connection, or an
 * end segment of an existing frame. Each adds a FreeEndType choice list whose options are filtered
 * by join type, configuration type and structural material. The matching UpdateFromRuleParameters
 * overload parses the edited choice back into the same kind of source object. It expects a Create
 * call to have run first; otherwise the FreeEndType lookup finds nothing and the update is
 * silently skipped.
 */
using System;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.Configuration;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using Prism.Events;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// View model for one free end connection: the constructor fixes GroupName and StudsType, and a
    /// later CreateRuleParameters call fills the inherited rule parameter list.
    /// </summary>
    public class FJoinInfoWPF: RotatableConnectionBaseVM
    {
        public FJoinInfoWPF(TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator = null) : base(typesFilter, extendEndsEnabled, eventAggregator)
        {
            GroupName = "End Connection";
            StudsType = StudType.WallEndFEnd;
        }
        /// <summary>
        /// Chains to the base constructor first, then replaces the F default with the given join
        /// type and uses that enum name as TAG.
        /// </summary>
        public FJoinInfoWPF(WallJoinType joinType, TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator = null) : this(typesFilter, extendEndsEnabled, eventAggregator)
        {
            FreeJoinType = joinType;
            TAG = joinType.ToString();
        }

        /// <summary>
        /// Get-only, so the join type chosen at construction drives every option filter, caption
        /// and config lookup below.
        /// </summary>
        public WallJoinType FreeJoinType { get; } = WallJoinType.F;
        /// <summary>
        /// Looks up the connection config for this join type in the default wall frame and makes
        /// sure it carries a concrete end type before the rows are built.
        /// </summary>
        public void CreateRuleParameters(DefaultFrameInfo defaultFrameInfo, Document doc, BeamTypesCahce beamCache2, ConfigurationType ct2)
        {
            var wallEndFConfig = defaultFrameInfo.DefaultWallFrame.GetFConnectionConfig(FreeJoinType);
            CreateRuleParameters(defaultFrameInfo, doc, beamCache2, ct2, wallEndFConfig, GetOrInitFrameEndType(wallEndFConfig));
        }
        public void CreateRuleParameters(Connections.T.ConnectionConfigAndSelectedWallTypes fConnection, 
            Connections.Common.VM.ConnectionConfigAndSelectedHostObjectTypeVm wallTypesVm, DefaultFrameInfo dfi, Document doc2, BeamTypesCahce beamCache2, ConfigurationType ct2)
        {
            CreateRuleParameters(dfi, doc2, beamCache2, ct2, fConnection.Configuration, 
                GetOrInitFrameEndType(fConnection.Configuration));

            // Only non-default connections get the wall type mapping row. It is inserted at index
            // 0 so it sits ahead of the end-type rows, and the tab colour is refreshed to reflect
            // any types already selected.
            if (!fConnection.IsDefault)
            {
                RuleParameters.Insert(0, new RuleParameterExtended() {Name = "TConnectionWallTypeMapping", ValueObject = wallTypesVm});
                UpdateTabColor();
            }
        }
         private  void CreateRuleParameters(
            DefaultFrameInfo defaultFrameInfo, Document doc, BeamTypesCahce beamCache2, ConfigurationType ct2,
            RotatableConnectionBase fConnectionConfig, FrameEndType frameEndType)
        {
            var st = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            
            Init(doc, beamCache2, ct2, fConnectionConfig, st, FreeJoinType);


            var updateFreeEnd = new RuleParameterExtended();
            updateFreeEnd.Name = "FreeEndType";
            updateFreeEnd.Caption = "    " + WallJoinTypeUtils.GetFreeJoinCaption(FreeJoinType);
            updateFreeEnd.IsVisible = !MigrateFrameEndsAndTToCustomJoins.EnableMigrate;
            // Offers only the end types allowed for this join type, configuration type and
            // material. Keys swap each underscore for F, so _0Y90X0Z becomes F0Y90X0Z; the Update
            // methods reverse this by swapping each F back to an underscore.
            foreach (FrameEndType suitable in Enum.GetValues(typeof(FrameEndType)))
            {
                if (FrameEndTypeUtils.IsConfigurationAllowed(suitable, FreeJoinType, ct, st))
                    updateFreeEnd.AddKeyValue(Enum.GetName(typeof(FrameEndType), suitable).Replace("_", "F"), suitable.GetDescription(), suitable.GenereateFrameEndTag(FreeJoinType));
            }

            // Enum.GetName returns null for a value outside the enum, so Replace would throw. The
            // exception is swallowed, and the row is left without a preselected value.
            try
            {
                updateFreeEnd.ValueString = Enum.GetName(typeof(FrameEndType), frameEndType).Replace("_", "F");
            }
            catch
            {
            }
            updateFreeEnd.SetDataType(typeof(string));
            _ruleParameters.Add(updateFreeEnd);

            CreateFrameEndOffsetRuleParameters();

            TJoinConfigurationBase.IsBlockingAndDistance(frameEndType);

            CreateLinkToWallRuleParameters(defaultFrameInfo);
            updateFreeEnd.ValueString = updateFreeEnd.ValueString;
        }
         /// <summary>
         /// Treats _0Y0X0Z as not yet set and writes a default into the config itself: _0Y90X0Z for
         /// the wood tool, otherwise _90yXN_NZ. The config is therefore changed even if the user
         /// never edits the row.
         /// </summary>
         private FrameEndType GetOrInitFrameEndType(RotatableConnectionBase connectionConfig)
         {
             if (connectionConfig.ConnectionJoinType == FrameEndType._0Y0X0Z)
             {
                 connectionConfig.ConnectionJoinType = GLOBAL_STATE.IsWoodTool() ? FrameEndType._0Y90X0Z : FrameEndType._90yXN_NZ;
             }
             return connectionConfig.ConnectionJoinType;
         }

         /// <summary>
         /// Colours the tab AssociatedOrEspecial when a wall type mapping row exists and at least
         /// one of its types is selected. With no mapping row, or nothing selected, it uses
         /// MainBeam. Any exception leaves the colour unchanged.
         /// </summary>
         public void UpdateTabColor()
         {
             try
             {
                 var vm = RuleParameters.FindParameter("TConnectionWallTypeMapping")?.ValueObject as ConnectionConfigAndSelectedHostObjectTypeVm;
                 if (vm != null)
                 {
                     if (vm.SelectedTypes.Items.Any(x => x.IsSelected))
                     {
                         CustomTabHeaderColor = CustomTabControlHeaderColor.AssociatedOrEspecial;
                         return;
                     }
                     
                 }
                 CustomTabHeaderColor = CustomTabControlHeaderColor.MainBeam;

             }
             catch
             {
             }
         }
         /// <summary>
         /// Builds the same rows from an end segment of an existing frame, plus a Rotate180 row.
         /// The segment's profile curve supplies the element predicate, and a null curve passes a
         /// null predicate.
         /// </summary>
         public void CreateRuleParameters(EndFrameSegment endSegment, Document doc, TotalFrame frame, 
             BeamTypesCahce beamCache2, ConfigurationType ct2)
        {
            SetElementBelongsPredicate(endSegment.ProfileCurve?.GetBeamExistInFramePredicate());
            var st = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            #region Free
            
            Init(doc, beamCache2, ct2, endSegment.ConnectionConfig, st, FreeJoinType, true);


            var updateFreeEnd = new RuleParameterExtended();
            updateFreeEnd.Name = "FreeEndType";
            updateFreeEnd.Caption = "    " + WallJoinTypeUtils.GetFreeJoinCaption(FreeJoinType);
            updateFreeEnd.IsVisible = !MigrateFrameEndsAndTToCustomJoins.EnableMigrate;
            foreach (FrameEndType suitable in Enum.GetValues(typeof(FrameEndType)))
            {
                if (FrameEndTypeUtils.IsConfigurationAllowed(suitable, FreeJoinType, ct, st))
                    updateFreeEnd.AddKeyValue(Enum.GetName(typeof(FrameEndType), suitable).Replace("_", "F"), suitable.GetDescription(), suitable.GenereateFrameEndTag(FreeJoinType));
            }

            try
            {
                updateFreeEnd.ValueString = Enum.GetName(typeof(FrameEndType), endSegment.EndType).Replace("_", "F");
            }
            catch
            {
            }
            updateFreeEnd.SetDataType(typeof(string));
            _ruleParameters.Add(updateFreeEnd);

            // The row name is prefixed with GroupName, giving End ConnectionruleRotate180 by
            // default, and UpdateFromRuleParameters(EndFrameSegment) reads it back under that same
            // name.
            var rotate180 = new RuleParameterExtended();
            rotate180.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
            rotate180.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
            rotate180.IsVisible = false;
            rotate180.Group = GroupName;
            rotate180.Name = GroupName + "ruleRotate180";
            rotate180.Caption = Localization.GetString("globalCaptionRotate180");
            rotate180.ValueString = Convert.ToString(endSegment.Rotate180);
            rotate180.SetDataType(typeof(Boolean));
            _ruleParameters.Add(rotate180);

            CreateFrameEndOffsetRuleParameters();

            TJoinConfigurationBase.IsBlockingAndDistance(endSegment.EndType);

            CreateLinkToWallRuleParameters(frame.DefaultFrameInfo);
            updateFreeEnd.ValueString = updateFreeEnd.ValueString;
            #endregion

        }

        /// <summary>
        /// Writes the selected end type into the default wall frame for this join type.
        /// Link-to-wall rows are applied first. If parsing fails, the offset update is skipped too,
        /// because it shares the same try block.
        /// </summary>
        public void UpdateFromRuleParameters(DefaultWallFrameInfo joinInfo)
        {
            try
            {
                UpdateLinkToWallRuleParameters();
                var frameEnd = (FrameEndType) Enum.Parse(typeof(FrameEndType),
                    _ruleParameters.ToList().Find(x => x.Name == "FreeEndType").GetValueString()
                        .Replace("F", "_"));
                joinInfo.SetFrameEndType(FreeJoinType, frameEnd);
                
                UpdateFrameEndOffsetRuleParameters();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Variant that stores the parsed end type directly into dxu. Here parsing has its own try
        /// block, so a bad or missing FreeEndType value still lets the offset rows be applied.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            try
            {
                UpdateLinkToWallRuleParameters();
                try
                {
                   var frameEnd = (FrameEndType) Enum.Parse(typeof(FrameEndType),
                        _ruleParameters.ToList().Find(x => x.Name == "FreeEndType").GetValueString()
                            .Replace("F", "_"));
                   dxu.ConnectionJoinType = frameEnd; 
                }
                catch
                {
                }
            
                
                UpdateFrameEndOffsetRuleParameters();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies edits back to an end segment. Link-to-wall rows are applied outside any try
        /// block, so their exceptions reach the caller. A failed end-type parse only leaves EndType
        /// unchanged; Rotate180 and the offsets are still updated.
        /// </summary>
        public void UpdateFromRuleParameters(EndFrameSegment endSegment)
        {
            UpdateLinkToWallRuleParameters();
            try
            {
                endSegment.EndType = (FrameEndType) Enum.Parse(typeof(FrameEndType),
                   _ruleParameters.ToList().Find(x => x.Name == "FreeEndType").GetValueString()
                       .Replace("F", "_"));
            }
            catch
            {
            }

            endSegment.Rotate180 = _ruleParameters.UpdateBoolean(GroupName + "ruleRotate180", endSegment.Rotate180);

            UpdateFrameEndOffsetRuleParameters();
        }


        /// <summary>
        /// Runs the action on the inherited rule parameter list, and any exception from the action
        /// is rethrown to the caller.
        /// </summary>
        public  void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                actionToExecute.Invoke(RuleParameters);
            }
            catch
            {
                throw;
            }
           
        }

        /// <summary>
        /// Forwards property change notifications to the base handler and discards any exception it
        /// throws, so none propagates back to whatever raised the event.
        /// </summary>
        public override void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e)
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
}
