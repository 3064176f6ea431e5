using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using GarveDex.Revit.FramingExtensions4D.Forms.VM;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public partial class MainWindow
    {
        /// <summary>The shop drawing configurations that the window shows (a shop drawing window's).</summary>
        public ConfigManager ConfigManager { get; private set; }

        public AssemblyViewConfigVisibility Settings { get; private set; }

        /// <summary>Shows the shop drawing configurations of the document, the one named chosen.</summary>
        public void Init(AssemblyViewConfigVisibility settings, Document doc, string currentConfigurationName)
        {
            Settings = settings;
            ConfigManager = new ConfigManager(this, doc, currentConfigurationName);
        }
    }
}
