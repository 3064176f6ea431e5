/*
 * Revit command that gives Core the running application, an Action string equal to the class name
 * and a localized transaction name, then calls Start and returns Core's Result.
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
    /// <summary>
    /// With manual transaction mode Revit opens no transaction for the command, so any model change
    /// must happen in a transaction the called code opens.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cCalculateFrameElementsMass : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = "cCalculateFrameElementsMass",
                TransactionName = Ac.Mui.Localization.GetString(nameof(cCalculateFrameElementsMass))
            };
            core.Start();

            return core.Result;
        }
    }
}
