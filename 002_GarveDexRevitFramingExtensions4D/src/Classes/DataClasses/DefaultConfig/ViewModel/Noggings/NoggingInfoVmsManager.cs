using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The nogging tabs of one kind (long, vertical, vertical free or cut opening noggings) in the configuration
    /// dialog: made, filled and written back together.
    /// </summary>
    public class NoggingInfoVmsManager
    {
        public List<NoggingInfoVM> ViewModels { get; } = new List<NoggingInfoVM>();

        public NameIRuleParameterProviderExtended TreeNode { get; private set; }

        /// <summary>A kind with no stored nogging gets no tab (the factory hands null).</summary>
        public void Add(NoggingInfoVM vm)
        {
            if (vm != null)
                ViewModels.Add(vm);
        }

        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
        {
            foreach (var vm in ViewModels)
                vm.CreateRuleParameters(doc, lengthFormat, beamCache, ct, mt);
            RaisePropertyChanged("insertNoggings_Rule");
        }

        /// <summary>The rows again for another material or configuration type.</summary>
        public void SetNoggings(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
            => CreateRuleParameters(doc, "", beamCache, ct, mt);

        public void UpdateFromRuleParameters(Document doc)
        {
            foreach (var vm in ViewModels)
                vm.UpdateFromRuleParameters(doc);
        }

        /// <summary>The node of the configuration tree (of a configuration or of a frame) that shows these tabs.</summary>
        public void SetTreeNode(NameIRuleParameterProviderExtended treeNode, object owner)
        {
            TreeNode = treeNode;
            treeNode.SetVerticalListViewItems();
        }

        /// <summary>Each tab answers again to the named row, as when the user changed it.</summary>
        public void RaisePropertyChanged(string ruleName)
        {
            foreach (var vm in ViewModels)
            {
                var rp = vm.RuleParameters?.FirstOrDefault(x => x.Name == ruleName);
                if (rp != null)
                    vm.PropertyChangedMy(rp, new PropertyChangedEventArgs(ruleName));
            }
        }

        public void ExecuteOnRuleParameters(Action<NoggingInfoVM> actionToExecute)
        {
            foreach (var vm in ViewModels)
                actionToExecute(vm);
        }
    }
}
