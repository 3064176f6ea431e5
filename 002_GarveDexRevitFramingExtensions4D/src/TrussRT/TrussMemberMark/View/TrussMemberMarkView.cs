/*
 * Opens the truss member mark settings as a modal window over the active Revit document. ShowForm
 * creates a window shower, loads template dictionaries and attaches a configuration manager for
 * the active document. It hides the tree and the configuration controls so only the current
 * configuration's tabs show, then sizes and titles the window. It binds the window settings to a
 * file and attaches analytics tracking before showing the dialog.
 */
using GarveDex.CommonControls.UI.TreeConfiguration;
using GarveDex.DataAnalytics.GoogleAnalytics;
using GarveDex.ElementExtentions;
using GarveDex.LoggingUtility.ExceptionHandlingForms;
using Autodesk.Revit.UI;
using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View {
    public class TrussMemberMarkView : TMainWindow2Shower<TrussMemberMarkTreeWindowVm> {
        public TrussMemberMarkView() : base("F303A599-FD3A-4066-B4C3-1CCDA289093B") { }
        /// <summary>
        /// Returns the dialog result, or null when any setup or display step throws; in that case
        /// the exception is shown and WasAlreadyOpened is reset.
        /// </summary>
        public static bool? ShowForm(UIApplication uiApp, string caption) {
            var winShower = new TMainWindow2Shower<TrussMemberMarkTreeWindowVm>("F303A599-FD3A-4066-B4C3-1CCDA289093B");
            try {
                TreeConfigWindowHelper.SetTemplateDictionaries(winShower.Form);
                TreeConfigWindowHelper.SetTrussNumberingTemplateDictionaries(winShower.Form);
                winShower.ConfigManager = new TrussMemberMarkConfigurationManager(winShower.Form, uiApp.ActiveUIDocument.Document);
                winShower.Form.DocHolder = new DocumentContainer(uiApp, false, true);

                winShower.HideTreeView();
                winShower.HideConfigurationControls();

                // Must follow creation of the configuration manager, because the current
                // configuration view model comes from it.
                winShower.Form.BindCurrentConfig(winShower.ConfigManager.GetCurentConfigVM());
                winShower.Form.Width = 840;
                winShower.Form.Height = 200;
                winShower.Form.HelpUrl = GarveDex.Utilities.AppDomainUtils.ConfigAppDomain.GetHelpUrl("");
                winShower.Form.Title = caption;

                GarveDex.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(winShower.Form, "TrussMemberMarkWindowSettings.xml", true, true);
                Ga4TrackerHelper.AttachGATrakcingToWindow(winShower.Form, false);
                return winShower.Form.ShowDialog();
            } catch (System.Exception e) {
                ExceptionHandler.Show(e);
                winShower.WasAlreadyOpened = false;
            }
            return null;
        }
    }
}
