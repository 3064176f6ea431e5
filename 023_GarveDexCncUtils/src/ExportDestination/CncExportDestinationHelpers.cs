/*
 * Entry point that creates a WpfStylesPreload and shows the export destination dialog through
 * ShowForm. It returns Result.Succeeded once the dialog has closed or failed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Wpf.Extensions;

namespace GarveDex.CncUtils.ExportDestination
{
    public static class CncExportDestinationHelpers
    {

        public static Autodesk.Revit.UI.Result ShowConfigurationDialog(Autodesk.Revit.UI.UIApplication uiApp, string title, Autodesk.Revit.DB.Document doc)
        {
            WpfStylesPreload wpfStyleses = new WpfStylesPreload();

            CncExportDestinationConfigurationView.ShowForm(uiApp, title);

            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
