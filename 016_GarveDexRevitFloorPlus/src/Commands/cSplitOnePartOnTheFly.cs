/*
 * Passes its class name to Core, which after the licence check calls
 * SinglePartSplitter.PromptToSplit in a transaction group, kept only when the call returns
 * Succeeded.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cSplitOnePartOnTheFly : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        var core = new Core
        {
            UiApp = commandData.Application,
            Action = nameof(cSplitOnePartOnTheFly),
            TransactionName = Localization.GetString(nameof(cSplitOnePartOnTheFly))
        };
        core.Start();
        return core.Result;
    }
}
