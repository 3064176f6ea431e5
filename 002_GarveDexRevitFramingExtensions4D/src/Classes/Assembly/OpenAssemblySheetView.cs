/*
 * Opens an assembly's first sheet, or for ShowAssembly another of its views, in the Revit UI and
 * passes the matching open UI view to SheetUtilities.ZoomView; the assembly comes from the current
 * selection or a prompt.
 */
using System.Linq;
using Ac.Mui;
using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using GarveDex.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly;

public static class OpenAssemblySheetView
{
    public static Result PromptToOpenAssemblySheetView(UIDocument uiDoc, bool isFramingAssembly = false)
    {
        try
        {
            // Only the first assembly is used, even when several are selected.
            var assembly = SmartAssemblySelectionManager
                .GetSelectedOrPrompt((uiDoc), Localization.GetString(("messageSelectAssembly")), true, true,
                    isFramingAssembly).FirstOrDefault();
            if (assembly != null)
            {
                var sheets = assembly.GetAssemblySheets();
                var sheetView = sheets.FirstOrDefault();
                if (sheetView != null)
                {
                    // In these app-domain modes the switch goes through RequestViewChange, which
                    // Revit carries out asynchronously, instead of setting ActiveView directly.
                    if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                    {
                        uiDoc.RequestViewChange(sheetView);
                    }
                    else
                    {
                        uiDoc.ActiveView = sheetView;
                    }

                    uiDoc.RefreshActiveView();
                    // FirstOrDefault looks for the open UI view showing the sheet and gives null
                    // if none matches.
                    SheetUtilities.ZoomView(uiDoc.GetOpenUIViews()
                        .FirstOrDefault(uv => uv.ViewId.Equals(sheetView.Id)));
                }
                else
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageSelectedAssemblyHasNoSheetViews"),
                        System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                }
            }
        }
        catch
        {
        }

        // Every path, including a cancelled prompt or a swallowed exception, reports Succeeded.
        return Result.Succeeded;
    }

    /// <summary>
    /// Shows the assembly: its first sheet opened, else the first of its views; with none, the assembly selected.
    /// </summary>
    public static void ShowAssembly(UIDocument uiDoc, AssemblyInstance assembly)
    {
        // The cast to View lets ?? fall back from the first sheet to the first assembly view.
        var view = (View)assembly.GetAssemblySheets().FirstOrDefault() ?? CollectorUtils.GetAllAssemblyViews(assembly).FirstOrDefault();
        if (view == null)
        {
            SelectionUtils.SelectElementsInDocument(uiDoc, new Element[] { assembly }, true);
            return;
        }

        if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            uiDoc.RequestViewChange(view);
        else
            uiDoc.ActiveView = view;
        uiDoc.RefreshActiveView();
        SheetUtilities.ZoomView(uiDoc.GetOpenUIViews().FirstOrDefault(uv => uv.ViewId.Equals(view.Id)));
    }
}
