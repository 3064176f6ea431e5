/*
 * Command entry point that passes the Revit application to Core through Execute and Start, naming
 * the action and the localized transaction with one shared string, and returning whatever Result
 * Core holds once Start has finished.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using System;

using Ac.Mui;

namespace GarveDex.Revit.FloorPlus.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cAddExternalElementsAssHorAdditional : IExternalCommand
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
        /// calledFromCLT is optional; it is null when the command starts from Revit's Execute, and
        /// Core receives it unchanged.
        /// </summary>
        public static Result Start(UIApplication uiApp, Action calledFromCLT = null)
        {
            Core core = new Core
            {
                UiApp = uiApp,
                Action = "cAddExternalElementsAssHorAdditional",
                TransactionName = Localization.GetString("cAddExternalElementsAssHorAdditional"),
                CalledFromCLT = calledFromCLT
            };

            core.Start();

            return core.Result;
        }
    }
}
