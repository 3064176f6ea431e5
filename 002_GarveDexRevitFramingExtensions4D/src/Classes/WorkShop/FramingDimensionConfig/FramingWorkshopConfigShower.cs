/*
 * Builds the workshop drawing configuration window but does not show it; the caller decides how to
 * open it. It creates a shop-drawing MainWindow, hooks the dimensioning configuration dialog into
 * the settings object, initialises the window with the document and the selected configuration
 * name, and then applies localized captions, a fixed size and visibility changes. In edit mode the
 * controls for switching, renaming, duplicating and deleting configurations are disabled, so only
 * the configuration passed in can be changed. The last step ties the window's settings to an XML
 * file.
 */
using GarveDex.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Text;
using GarveDex.Common.UI;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Dimensions;
using GarveDex.Revit.FramingExtensions4D.Forms.VM;
using System.Windows;
using Ac.Mui;
using Localization = Ac.Mui.Localization;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.FramingDimensionConfig
{
    public class FramingWorkshopConfigShower
    {
        /// <summary>
        /// Revit document supplied at construction and handed to the window both through Init and
        /// as its ProjectDocument.
        /// </summary>
        private Document _doc;

        public FramingWorkshopConfigShower(Document doc)
        {
            _doc = doc;
        }
        public MainWindow InitWorkshopDrawingForm(string currentConfigurationName, bool isEditConfiguration)
        {
            MainWindow mainWindow = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.ShopDrawing);
            mainWindow.HelpURl = ConfigAppDomain.GetHelpUrl("");
            FramingAssemblyDimensionConfigurationsShower ObjFramingAssemblyDimensionConfigurationsShower = new FramingAssemblyDimensionConfigurationsShower();
            var settigns = AssemblyViewConfigVisibility.GetSmartAssembliesSettings();
            // The delegate must be on the settings before Init below, because Init receives this
            // settings object and the window reaches the dimensioning dialog through it.
            settigns.ShowDimensionigWindow = ObjFramingAssemblyDimensionConfigurationsShower.ShowDimensioningConfigWindow;

            mainWindow.Init(settigns, _doc, currentConfigurationName);
            mainWindow.Title = Localization.GetString("cWorkshopDrawingConfig");
            mainWindow.labelConfiguration.Content = Localization.GetString("cWorkshopDrawingConfig");
            mainWindow.SaveAsMenuItem.Content = Localization.GetString("buttonDuplicate");
            mainWindow.RenameMenuItem.Content = Localization.GetString("buttonRename");
            mainWindow.btSaveA.Visibility = Visibility.Visible;
            mainWindow.SetSaveAndCloseNoOk();
            // The size is fixed at 1640 by 611 units (590 + 1050 and 479 + 132).
            mainWindow.Width = 590.0 + 1050.0;
            mainWindow.Height = 479 + 132.0;
            // The configuration grid and its border are collapsed, so this window does not show
            // the configuration area that MainWindow otherwise has.
            mainWindow.configGrid.Visibility = Visibility.Collapsed;
            mainWindow.configBorder.Visibility = Visibility.Collapsed;
            // While editing, the Rename, Duplicate ("SaveAs"), Delete and configuration-combo
            // controls are all disabled, so the user cannot leave or alter the configuration that
            // was opened.
            if (isEditConfiguration)
            {
                mainWindow.RenameMenuItem.IsEnabled = false;
                mainWindow.SaveAsMenuItem.IsEnabled = false;
                mainWindow.DeleteMenuItem.IsEnabled = false;
                mainWindow.cbConfigsA.IsEnabled = false;
            }

            mainWindow.ProjectDocument = _doc;
            // The settings file binding is the final step, after the size and visibility have been
            // set.
            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(mainWindow, "WorkShopWindowSettings.xml", true, true);
            return mainWindow;
        }
    }
}
