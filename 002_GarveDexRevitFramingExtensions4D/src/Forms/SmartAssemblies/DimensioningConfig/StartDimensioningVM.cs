using System;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.ShopDrawings.WorkshopAndAssembly.Managers;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// View model of the window that starts creating or updating assemblies: the selection's counts, the
    /// assembly configuration chosen (the repository's default at first), the window that shows the configurations
    /// and the main window it is centred on.
    /// </summary>
    public class StartDimensioningVM
    {
        public StartDimensioningVM(bool showSelectedCounts, Document doc, AssemblyViewConfigRepository configurationsRepository)
        {
            SelectedInfo.ShowSelectedCounts = showSelectedCounts;
            SelectedConfigurationName = configurationsRepository?.DefaultConfigInfo?.ConfigurationName;
        }

        public SelectedElementsForInserting SelectedInfo { get; set; } = new SelectedElementsForInserting();

        public string SelectedConfigurationName { get; set; }

        /// <summary>
        /// Shows the assembly configurations (the name to show, whether to edit it) and tells which one was shown last.
        /// </summary>
        public Func<string, bool, SMResult> ShowConfigs;

        public int? ParentWindowLeft { get; set; }
        public int? ParentWindowRight { get; set; }
        public int? ParentWindowTop { get; set; }
        public int? ParentWindowBottom { get; set; }
    }
}
