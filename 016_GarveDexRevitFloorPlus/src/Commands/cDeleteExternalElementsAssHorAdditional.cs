/*
 * Revit command that sets up Core with the action key and a transaction name looked up under that
 * key, starts it and returns Core's Result; unlike its sibling commands it has no Start overload,
 * so CalledFromCLT is never set here.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.Mui;

namespace GarveDex.Revit.FloorPlus.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cDeleteExternalElementsAssHorAdditional : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        public static Result Execute(UIApplication uiApp)
        {
            // Core is built and run inline, so any caller needing this action has to go through
            // Execute.
            Core core = new Core
            {
                UiApp = uiApp,
                Action = "cDeleteExternalElementsAssHorAdditional",
                TransactionName = Localization.GetString("cDeleteExternalElementsAssHorAdditional")
            };

            core.Start();

            return core.Result;
        }
    }
}
