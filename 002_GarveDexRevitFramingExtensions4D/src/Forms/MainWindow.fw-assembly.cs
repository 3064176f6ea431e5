using System;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.FramingDimensionConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using GarveDex.Revit.FramingExtensions4D.Forms.VM;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public partial class MainWindow
    {
        /// <summary>The shop drawing configurations that the window shows (a shop drawing window's).</summary>
        public ConfigManagerWithCommands ConfigManager { get; private set; }

        public AssemblyViewConfigVisibility Settings { get; private set; }

        /// <summary>Shows the shop drawing configurations of the document, the one named chosen.</summary>
        public void Init(AssemblyViewConfigVisibility settings, Document doc, string currentConfigurationName)
        {
            Settings = settings;
            ConfigManager = new ConfigManagerWithCommands(this, doc, currentConfigurationName);
        }

        /// <summary>
        /// Shows the document's shop drawing configurations (its default one chosen) until the window is closed;
        /// <paramref name="showSTagsWindow"/> edits the smart tags of a configuration.
        /// </summary>
        public static void ShowShopDrawingsForm(Document doc, Action showSTagsWindow)
        {
            var form = new FramingWorkshopConfigShower(doc).InitWorkshopDrawingForm(null, false);
            form.ConfigManager.SetShowSTagsAction(showSTagsWindow);
            form.ShowDialog();
        }
    }
}
