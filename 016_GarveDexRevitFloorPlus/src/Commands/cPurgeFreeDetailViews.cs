/*
 * Starts a Core run keyed by this class's name from Revit's Execute and returns Core's Result.
 */
using Ac.Mui;
using Ac.Mui.Resources;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.MenuBuilder.Sections;

namespace GarveDex.Revit.FloorPlus.Commands
{
    /// <summary>
    /// Manual transaction mode leaves transactions to the called code.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cPurgeFreeDetailViews : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cPurgeFreeDetailViews),
                TransactionName = Localization.GetString(nameof(cPurgeFreeDetailViews))
            };

            // Result is read only after Start returns, so it reflects this run.
            core.Start();

            return core.Result;
        }
    }
}
