/*
 * Revit external command that numbers frame elements. It has only the Revit entry point, which
 * builds a Core with the cNumberFrameElements action and a localized transaction name, starts it,
 * and returns its Result.
 */
using System;
using Ac.Mui;
using GarveDex.Revit.Extentions;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands.Assembly
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cNumberFrameElements : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var instance = new Core
            {
                UiApp = commandData.Application,
                Action = "cNumberFrameElements",
                TransactionName = Localization.GetString("cNumberFrameElements")
            };
            instance.Start();
            return instance.Result;
        }
    }
}
