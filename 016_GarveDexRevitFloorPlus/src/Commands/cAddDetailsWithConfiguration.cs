/*
 * Revit command that sets up a fresh Core with the UI application, an action string and a
 * localized transaction name, starts it, and reports Core's Result back as the command result.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cAddDetailsWithConfiguration : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        return Execute(commandData.Application);
    }

    public static Result Execute(UIApplication uiApp)
    {
        // nameof gives the literal "cAddDetailsWithConfiguration", which serves both as the action
        // and as the key for the transaction name lookup.
        var core = new Core
        {
            UiApp = uiApp,
            Action = nameof(cAddDetailsWithConfiguration),
            TransactionName = Localization.GetString(nameof(cAddDetailsWithConfiguration))
        };
        core.Start();
        return core.Result;
    }
}
