/*
 * Data context for the L connection tabs. It holds one LJoinsVmManagerWithWallTypes for each L
 * join type: L, LI, FLI and FLE. Each one is built from the matching LConnectionConfigurations
 * property. Tab retrieval, actions on rule parameters, and write-back are fanned out to all four.
 * A single LJoinInfoVm for modifying one wall end in an instance is kept separately, set by Add
 * and written back by the overload that takes an end segment.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.Configuration;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using System.Collections.Generic;
using System.Windows;

using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using Prism.Events;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// This class is the data context for the L Connection tabs in the DefaultValueConfig window.
    /// 
    /// This class handles the L Connections vms and all configurations that it encompasses
    /// </summary>    
    public class LJoinsVmManager
    {
        /// <summary>
        /// Map to WallJoinType.L, LI, FLE and FLI respectively. They stay null when the
        /// parameterless constructor is used.
        /// </summary>
        private readonly LJoinsVmManagerWithWallTypes _lOuter;
        private readonly LJoinsVmManagerWithWallTypes _lInner;
        private readonly LJoinsVmManagerWithWallTypes _lFreeOuter;
        private readonly LJoinsVmManagerWithWallTypes _lFreeInner;

        public LJoinInfoVm InstanceModifyWallEnd { get; set; }

        /// <summary>
        /// Used for serialization
        /// </summary>
        public LJoinsVmManager() { }

        /// <summary>
        /// model is dereferenced for each of its four properties, so it must not be null.
        /// </summary>
        public LJoinsVmManager(DefaultFrameInfo dfi, LConnectionConfigurations model, TypesFilter typesFilter, bool extendEndsIsEnabled, IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc)
        {
            _lOuter = new LJoinsVmManagerWithWallTypes(dfi, model.LOuter, typesFilter, extendEndsIsEnabled, eventAggregator, beamCache, doc, WallJoinType.L);
            _lInner = new LJoinsVmManagerWithWallTypes(dfi, model.LInner, typesFilter, extendEndsIsEnabled, eventAggregator, beamCache, doc, WallJoinType.LI);
            _lFreeInner = new LJoinsVmManagerWithWallTypes(dfi, model.FreeLInner, typesFilter, extendEndsIsEnabled, eventAggregator, beamCache, doc, WallJoinType.FLI);
            _lFreeOuter = new LJoinsVmManagerWithWallTypes(dfi, model.FreeLOuter, typesFilter, extendEndsIsEnabled, eventAggregator, beamCache, doc, WallJoinType.FLE);
        }

        public List<RuleParameterProviderBase> GetTabs()
        {
            // Tab order is outer, free outer, inner, free inner, which differs from the field
            // order.
            return new List<RuleParameterProviderBase> { _lOuter.GetTabs(), _lFreeOuter.GetTabs(), _lInner.GetTabs(), _lFreeInner.GetTabs() };
        }

        /// <summary>
        /// All four calls share one try, so an exception in one manager skips the managers after
        /// it, and the exception is swallowed.
        /// </summary>
        public void ExecuteOnRuleParameters(System.Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                _lOuter.ExecuteOnRuleParameters(actionToExecute);
                _lInner.ExecuteOnRuleParameters(actionToExecute);
                _lFreeOuter.ExecuteOnRuleParameters(actionToExecute);
                _lFreeInner.ExecuteOnRuleParameters(actionToExecute);
            }
            catch { }
        }

        /// <summary>
        /// Each manager has its own try, so a failure in one still lets the remaining managers
        /// write back their values.
        /// </summary>
        internal void UpdateFromRuleParameters()
        {
            try { _lOuter.UpdateFromRuleParameters(); } catch { }
            try { _lInner.UpdateFromRuleParameters(); } catch { }
            try { _lFreeOuter.UpdateFromRuleParameters(); } catch { }
            try { _lFreeInner.UpdateFromRuleParameters(); } catch { }
        }

        /// <summary>
        /// Writes back only the view model set by Add, so Add must be called first.
        /// </summary>
        internal void UpdateFromRuleParameters(EndFrameSegment endSegment)
        {
            InstanceModifyWallEnd.UpdateFromRuleParameters();
        }

        /// <summary>
        /// Replaces any previously stored instance view model.
        /// </summary>
        internal void Add(LJoinInfoVm modifyEnd)
        {
            InstanceModifyWallEnd = modifyEnd;
        }
    }
}
