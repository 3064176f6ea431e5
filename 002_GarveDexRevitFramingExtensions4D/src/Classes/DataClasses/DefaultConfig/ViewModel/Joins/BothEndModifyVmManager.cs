/*
 * Gives each end of a frame that is being modified the tab for its join type, and keeps each tab
 * paired with its end. The types filter, the ends-formula switch and the configuration type all
 * come from the frame and are shared by both tabs. Later calls use these pairs to give the tabs to
 * the window, to run actions on their rows and to write each tab back to its own end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// The tabs of a frame's two ends when the frame is modified: each end gets the tab of its join type (L, V or a
    /// free end), and the Update methods write each tab back to its end.
    /// </summary>
    public class BothEndModifyVmManager
    {
        /// <summary>
        /// Pairs each end with its tab, left end first, so a write-back reaches the end the tab was
        /// made for.
        /// </summary>
        private readonly List<(EndFrameSegment End, RotatableConnectionBaseVM Vm)> _ends = new List<(EndFrameSegment, RotatableConnectionBaseVM)>();

        public BothEndModifyVmManager(EndFrameSegment leftEnd, EndFrameSegment rightEnd, TotalFrame frame, Document doc,
            BeamTypesCahce beamCache, IEventAggregator eventAggregator)
        {
            var typesFilter = frame.CommonWallFrameInfo.Filter;
            var extendEndsEnabled = frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
            var ct = frame.GetConfigurationType();
            // Null ends are left out, so a frame with one end gets one tab.
            foreach (var end in new[] { leftEnd, rightEnd }.Where(x => x != null))
            {
                // An end whose join is not L, V or F gets no tab.
                if (end.JoinType.IsLJoin())
                {
                    var vm = new LJoinInfoVm(end.ConnectionConfig, end.JoinType, typesFilter, extendEndsEnabled, eventAggregator);
                    vm.CreateRuleParameters(end, doc, frame, beamCache, ct);
                    _ends.Add((end, vm));
                }
                else if (end.JoinType.IsVJoin())
                {
                    var vm = new VJoinInfoVm(end.ConnectionConfig, end.JoinType, typesFilter, extendEndsEnabled, eventAggregator);
                    // The V-join tab is given the frame's default info instead of the frame.
                    vm.CreateRuleParameters(end, doc, frame.DefaultFrameInfo, beamCache, ct);
                    _ends.Add((end, vm));
                }
                else if (end.JoinType.IsFJoin())
                {
                    var vm = new FJoinInfoWPF(end.JoinType, typesFilter, extendEndsEnabled, eventAggregator);
                    vm.CreateRuleParameters(end, doc, frame, beamCache, ct);
                    _ends.Add((end, vm));
                }
            }
        }

        /// <summary>
        /// Each call builds a new collection in the order the ends were added.
        /// </summary>
        public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
            => new ObservableCollectionEx<IRuleParameterExtendedProvider>(_ends.Select(x => x.Vm));

        public void RetriggerBeamTypes()
        {
            // Passes each tab's rows and group name along, so each tab is handled on its own.
            foreach (var (_, vm) in _ends)
                DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(vm.RuleParameters, vm.GroupName);
        }

        public void UpdateFromRuleParameters()
        {
            foreach (var (end, vm) in _ends)
            {
                // An exception from one tab is caught and dropped, so the other end is still
                // written back.
                try
                {
                    switch (vm)
                    {
                        // The L-join tab takes no end; it writes to the configuration it was made
                        // with.
                        case LJoinInfoVm l:
                            l.UpdateFromRuleParameters();
                            break;
                        case VJoinInfoVm v:
                            v.UpdateFromRuleParameters(end);
                            break;
                        case FJoinInfoWPF f:
                            f.UpdateFromRuleParameters(end);
                            break;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Runs the given action once on each tab's rows, left end first.
        /// </summary>
        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            foreach (var (_, vm) in _ends)
                actionToExecute(vm.RuleParameters);
        }
    }
}
