/*
 * Keeps the free end connection view models of one configuration screen in a list and applies the
 * same operation to each in turn. The refresh and update methods wrap each view model in its own
 * try block, so one failing view model does not stop the rest from being processed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    public class FJoinsVmManager
    {
        public List<FJoinInfoWPF> ViewModels = new List<FJoinInfoWPF>();

        public FJoinsVmManager() { }

        public void Add(FJoinInfoWPF fJoinInfo)
        {
            ViewModels.Add(fJoinInfo);
        }


        /// <summary>
        /// Re-triggers the frame join beam types on each view model's rule parameters under that
        /// view model's own GroupName.
        /// </summary>
        internal void RetrigerBeamType()
        {
            foreach (FJoinInfoWPF vm in ViewModels)
            {
                try
                {
                    DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(vm.RuleParameters, vm.GroupName);
                }
                catch
                {
                }
            }
        }

        internal void UpdateFromRuleParameters(EndFrameSegment endSegment, Document doc)
        {
            ViewModels.ForEach(x =>
            {
                try
                {
                    x.UpdateFromRuleParameters(endSegment);
                }
                catch
                {
                }
            });
        }

        internal void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo, Document doc)
        {
            ViewModels.ForEach(x =>
            {
                try
                {
                    x.UpdateFromRuleParameters(defaultWallFrameInfo);
                }
                catch
                {
                }
            });
        }


        /// <summary>
        /// Unlike the other batch methods, a single try block surrounds the whole loop. An
        /// exception from the action therefore stops the remaining view models and is swallowed
        /// without reaching the caller.
        /// </summary>
        public  void ExecuteOnRuleParameters(
            Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                ViewModels.ForEach(x =>
                {
                    actionToExecute.Invoke(x.RuleParameters);
                }); 
                
            }
            catch
            {
            }
        }
    }
}
