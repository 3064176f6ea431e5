/*
 * Revit command that sets up Core step by step for the dimensioning plane action, starts it, and
 * returns the Result Core holds afterwards.
 */
using System;
using GarveDex.Revit.FramingDimensioning.Plugin;
using GarveDex.Revit.FramingDimensioning.Plugin.Starts;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

// ReSharper disable once CheckNamespace
namespace GarveDex.Revit.FloorPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cOpenDimensioningPlane : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core();
            core.UiApp = commandData.Application;
            core.Action = "cOpenDimensioningPlane";
            // The localization key comes from nameof, so it tracks the class name.
            core.TransactionName = Ac.Mui.Localization.GetString(nameof(cOpenDimensioningPlane));
            core.Start();

            return core.Result;
        }
    }
}
