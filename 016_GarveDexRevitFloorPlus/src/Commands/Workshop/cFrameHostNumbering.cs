/*
 * Revit external command that builds a Core named after this class, starts it, and passes its
 * Result back to Revit.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands.Workshop;

/// <summary>
/// Manual transaction mode means any model change goes through a transaction opened by the code
/// that Core.Start reaches.
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class cFrameHostNumbering : IExternalCommand
{
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        var core = new Core
        {
            UiApp = commandData.Application,
            Action = nameof(cFrameHostNumbering),
            TransactionName = Localization.GetString(nameof(cFrameHostNumbering))
        };
        core.Start();
        return core.Result;
    }
}
