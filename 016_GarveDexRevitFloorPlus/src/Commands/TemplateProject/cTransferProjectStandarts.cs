/*
 * Revit external command that hands the application and its own class name to a Core, starts it,
 * and returns Core's Result.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands.TemplateProject;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cTransferProjectStandarts : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        // Action and the lookup key for the transaction name share the string
        // "cTransferProjectStandarts", taken by nameof.
        var core = new Core
        {
            UiApp = commandData.Application,
            Action = nameof(cTransferProjectStandarts),
            TransactionName = Localization.GetString(nameof(cTransferProjectStandarts))
        };
        core.Start();
        return core.Result;
    }
}
