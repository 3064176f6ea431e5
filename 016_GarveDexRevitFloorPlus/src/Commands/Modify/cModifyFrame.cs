/*
 * Revit external command that starts a Core run named after this class and returns the Result that
 * Core holds once Start returns.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands.Modify;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cModifyFrame : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        // nameof makes both Action and the localization key the string "cModifyFrame", so renaming
        // the class changes both together.
        var core = new Core
        {
            UiApp = commandData.Application,
            Action = nameof(cModifyFrame),
            TransactionName = Localization.GetString(nameof(cModifyFrame))
        };
        core.Start();
        return core.Result;
    }
}
