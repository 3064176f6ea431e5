/*
 * Frame-detail deletion command that builds Core with the application, an action name and a
 * transaction name, starts it and returns its Result. The transaction name is looked up through
 * the AcMui alias.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using AcMui = Ac.Mui.Localization;

namespace GarveDex.Revit.FloorPlus.Commands;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cDeleteFrameDetails : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        return Execute(commandData.Application);
    }

    public static Result Execute(UIApplication uiApp)
    {
        var core = new Core
        {
            UiApp = uiApp,
            Action = nameof(cDeleteFrameDetails),
            TransactionName = AcMui.GetString(nameof(cDeleteFrameDetails))
        };

        core.Start();

        return core.Result;
    }
}
