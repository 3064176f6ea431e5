/*
 * Passes its class name to Core, which after the licence check calls
 * PartGabaritSetter.PromptToSetDimensions inside a transaction group, keeping the group only when
 * that call returns Succeeded.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cUpdatePartsParameters : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        var core = new Core
        {
            UiApp = commandData.Application,
            Action = nameof(cUpdatePartsParameters),
            TransactionName = Localization.GetString(nameof(cUpdatePartsParameters))
        };
        core.Start();
        return core.Result;
    }
}
