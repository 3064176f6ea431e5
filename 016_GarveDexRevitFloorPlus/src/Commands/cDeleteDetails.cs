/*
 * Starts a Core run keyed by this class's name, optionally carrying a CalledFromCLT callback, and
 * returns Core's Result.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using Ac.Mui.Resources;

namespace GarveDex.Revit.FloorPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cDeleteDetails : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        public static Result Execute(UIApplication uiApp)
        {
            return Start(uiApp);
        }

        /// <summary>
        /// Both Execute overloads call this with calledFromCLT left null; other callers may pass an
        /// Action.
        /// </summary>
        public static Result Start(UIApplication uiApp, Action calledFromCLT = null)
        {
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cDeleteDetails),
                TransactionName = Localization.GetString(nameof(cDeleteDetails))
            };

            // Set before Start so it is in place when the run begins.
            core.CalledFromCLT = calledFromCLT;

            core.Start();
            return core.Result;
        }
    }
}
