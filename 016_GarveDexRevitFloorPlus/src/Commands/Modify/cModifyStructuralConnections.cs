/*
 * Revit external command that hands the running application to a Core, keyed by its own class
 * name, and returns the Result that Core reports after Start.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands.Modify;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cModifyStructuralConnections : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        // Action and the lookup key for the transaction name are one string,
        // "cModifyStructuralConnections", taken by nameof so neither drifts from the class name.
        var core = new Core
        {
            UiApp = commandData.Application,
            Action = nameof(cModifyStructuralConnections),
            TransactionName = Localization.GetString(nameof(cModifyStructuralConnections))
        };
        core.Start();
        return core.Result;
    }
}
