/*
 * Shows the CNC export destination settings as a modal dialog built on the generic tree
 * configuration window. ShowForm merges the shared and file-specific tab templates and attaches a
 * configuration manager. It hides the tree and the configuration controls, so only the current
 * configuration is edited. It then binds that configuration's view model and sets size, title,
 * help link, persisted window settings and tracking before showing the dialog. Any exception is
 * shown in a message box and gives a null result.
 */
using GarveDex.BimCore.ProjectInformation;
using GarveDex.CommonControls.UI.TreeConfiguration;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.CommonControls.UI.TreeConfiguration.Configuration;
using GarveDex.CommonControls.UI.TreeConfiguration.Infastructure.GenericConfig;
using GarveDex.CommonControls.UI.TreeConfiguration.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.Collectors.Creators;
using GarveDex.ElementUtils.Enums;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.Extentions.Units;
using GarveDex.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using GarveDex.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Forms.CncExporter.Database;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using GarveDex.DataAnalytics.GoogleAnalytics;
using Autodesk.Revit.UI;
using System;
using GarveDex.Wpf.Extensions;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Application = System.Windows.Forms.Application;
using GarveDex.CncUtils.BuisnessLogic.Providers;
using GarveDex.CncUtils.ExportDestination.Model;
using GarveDex.Common.UI;
using GarveDex.Utilities;
using Ac.Mui;

namespace GarveDex.CncUtils.ExportDestination
{
    public class CncExportDestinationConfigurationView : TMainWindow2Shower<CncExportDestinationConfigurationTreeWindowVm>
    {
        #region ws

        /// <summary>
        /// Uses the same identifier string as the instance that ShowForm creates.
        /// </summary>
        public CncExportDestinationConfigurationView()
            : base("D036858F-A0E3-43B5-BAFD-A66B5692A588")
        {
        }

        #endregion

        /// <summary>
        /// Returns the value of ShowDialog, or null when any step before or during it throws.
        /// </summary>
        public static bool? ShowForm(UIApplication uiApp, String caption)
        {
            TMainWindow2Shower<CncExportDestinationConfigurationTreeWindowVm> showMainDlg = new TMainWindow2Shower<CncExportDestinationConfigurationTreeWindowVm>("D036858F-A0E3-43B5-BAFD-A66B5692A588");
            try
            {
                //Set Templates of EditControl----
                TreeConfigWindowHelper.SetTemplateDictionaries(showMainDlg.Form);
                TreeConfigWindowHelper.SetTrussNumberingTemplateDictionaries(showMainDlg.Form);
                ResourceDictionary templateDictionary = new ResourceDictionary();
                // Pack URI to a XAML dictionary inside the GarveDex.CncUtils assembly. If the
                // dictionary cannot be loaded, the exception goes to the catch block below.
                templateDictionary.Source = new Uri(@"pack://application:,,,/GarveDex.CncUtils;component/ExportDestination/View/CncExportDestinationTabTemplates.xaml", UriKind.RelativeOrAbsolute);
                showMainDlg.Form.Resources.MergedDictionaries.Add(templateDictionary);
                //----
                showMainDlg.ConfigManager = new CncExportDestinationConfigurationManager(showMainDlg.Form, new DocumentContainer(uiApp, false, true), "");

                // The form gets its own DocumentContainer, built with the same arguments as the
                // one given to the manager.
                showMainDlg.Form.DocHolder = new DocumentContainer(uiApp, false, true);

                showMainDlg.HideTreeView();
                showMainDlg.HideConfigurationControls();

                // Read once. The F12 handler below captures this same view model instance.
                var viewModel = showMainDlg.ConfigManager.GetCurentConfigVM();

                showMainDlg.Form.BindCurrentConfig(viewModel);

                showMainDlg.Form.Width = 840d;
                showMainDlg.Form.Height = 400d;
                showMainDlg.Form.HelpUrl = ConfigAppDomain.GetHelpUrl("");
                showMainDlg.Form.Title = caption;

                showMainDlg.Form.KeyDown += (sender, args) =>
                {
                    if (args.Key == Key.F12)
                    {
                        // F12 toggles the advanced settings block. The null-conditional chain
                        // makes this do nothing when any level is missing, and the toggle itself
                        // acts only for Howick or Pinnacle machines.
                        viewModel?.SAS?.Model?.CommonConfiguration?.ToggleAdditionalSettingsControlVisibility();
                    }
                };

                // Window settings are bound to CncExportDestinationWindowSettings.xml after the
                // explicit 840 by 400 size has been set.
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile((Window)showMainDlg.Form, "CncExportDestinationWindowSettings.xml", true, true);

                Ga4TrackerHelper.AttachGATrakcingToWindow(showMainDlg.Form, false);

                return showMainDlg.Form.ShowDialog();
            }
            catch (Exception ex)
            {
                // Clears WasAlreadyOpened before the error is reported.
                showMainDlg.WasAlreadyOpened = false;
                System.Windows.MessageBox.Show(ex.ToString(), caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return null;
        }
    }

}
