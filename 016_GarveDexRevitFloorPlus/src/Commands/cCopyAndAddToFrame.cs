/*
 * Passes its class name to Core as the action, which Core maps to
 * CopyToFrameService.CopyAndAddToFrame after the licence check.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cCopyAndAddToFrame : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        /// <summary>
        /// Static so that code holding only a UIApplication runs the same action; the instance
        /// Execute above just forwards here.
        /// </summary>
        public static Result Execute(UIApplication uiApp)
        {
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cCopyAndAddToFrame),
                TransactionName = Localization.GetString(nameof(cCopyAndAddToFrame))
            };

            core.Start();
            return core.Result;
        }
    }
}
