/*
 * Revit external command that runs the vertical block action. It builds a Core object with the
 * action name cAddVerticalBlock and a localized transaction name, starts it, and returns its
 * Result. The Revit entry point, the static Execute and Start all lead to that same path.
 */
using System;
using Ac.Mui;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.Licensing;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.SmartTags;

namespace GarveDex.Revit.FloorPlus.Commands.AddAdditional
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cAddVerticalBlock : IExternalCommand
    {

        public Result Execute(ExternalCommandData commandData,
            ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        public static Result Execute(UIApplication uiApp)
        {
            return Start(uiApp);
        }

        public static Result Start(UIApplication uiApp, Action calledFromCLT = null)
        {
            var instance = new Core
            {
                UiApp = uiApp,
                Action = "cAddVerticalBlock",
                TransactionName = Localization.GetString("cAddVerticalBlock")
            };
            // Start can take a callback, which is handed to Core before Start runs. Execute passes
            // none, so from there it stays null.
            instance.CalledFromCLT = calledFromCLT;
            instance.Start();
            return instance.Result;
        }
    }
}
