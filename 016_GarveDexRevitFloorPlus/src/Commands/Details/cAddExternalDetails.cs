/*
 * Revit external command that adds external details. The Revit entry point forwards to the static
 * Execute, which runs Core with the cAddExternalDetails action and localized transaction name and
 * returns its Result.
 */
using System;
using Ac.Mui;
using GarveDex.Revit.Extentions;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands.Details
{
    [Transaction(TransactionMode.Manual)]
    public class cAddExternalDetails : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        public static Result Execute(UIApplication uiApp)
        {
            var instance = new Core
            {
                UiApp = uiApp,
                Action = "cAddExternalDetails",
                TransactionName = Localization.GetString("cAddExternalDetails")
            };
            instance.Start();
            return instance.Result;
        }
    }
}
