/*
 * Passes its class name to Core, which after the licence check builds a PartManager on the active
 * document and calls its PromptToApply, keeping the changes only on Succeeded.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cSplitParts : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        var core = new Core
        {
            UiApp = commandData.Application,
            Action = nameof(cSplitParts),
            TransactionName = Localization.GetString(nameof(cSplitParts))
        };
        core.Start();
        return core.Result;
    }
}
