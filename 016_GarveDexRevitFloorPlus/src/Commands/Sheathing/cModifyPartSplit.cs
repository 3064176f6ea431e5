/*
 * Revit external command that starts a Core run named after this class and returns Core's Result
 * to Revit.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands.Sheathing;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cModifyPartSplit : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        // The localized transaction name is looked up under the class name, here
        // "cModifyPartSplit", the same string passed as Action.
        var core = new Core
        {
            UiApp = commandData.Application,
            Action = nameof(cModifyPartSplit),
            TransactionName = Localization.GetString(nameof(cModifyPartSplit))
        };
        core.Start();
        return core.Result;
    }
}
