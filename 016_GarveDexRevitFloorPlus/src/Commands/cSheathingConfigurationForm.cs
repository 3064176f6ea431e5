/*
 * Passes its class name to Core, which after the licence check shows SheathingConfigurationVM's
 * part configuration window inside a transaction group kept only when that call returns Succeeded.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cSheathingConfigurationForm : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        var core = new Core
        {
            UiApp = commandData.Application,
            Action = nameof(cSheathingConfigurationForm),
            TransactionName = Localization.GetString(nameof(cSheathingConfigurationForm))
        };
        core.Start();
        return core.Result;
    }
}
