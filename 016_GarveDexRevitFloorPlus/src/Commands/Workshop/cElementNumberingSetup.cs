/*
 * Revit external command that starts a Core run keyed by this class's name and returns the Result
 * Core reports.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands.Workshop;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cElementNumberingSetup : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        // The transaction name is the localized string found under "cElementNumberingSetup", the
        // same name that is passed as Action.
        var core = new Core
        {
            UiApp = commandData.Application,
            Action = nameof(cElementNumberingSetup),
            TransactionName = Localization.GetString(nameof(cElementNumberingSetup))
        };
        core.Start();
        return core.Result;
    }
}
