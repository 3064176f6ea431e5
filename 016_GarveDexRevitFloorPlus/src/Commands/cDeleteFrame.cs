/*
 * Revit command that runs the frame delete action through a static Start taking a UIApplication
 * and an optional callback. Execute calls it without a callback, so CalledFromCLT stays null on
 * that path.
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
    public class cDeleteFrame : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public static Result Start(UIApplication uiApp, Action calledFromCLT = null)
        {
            Core core = new Core
            {
                UiApp = uiApp,
                Action = "cDeleteFrame",
                TransactionName = Ac.Mui.Localization.GetString(nameof(cDeleteFrame))
            };
            // The callback is set before Start so Core already holds it when Start runs.
            core.CalledFromCLT = calledFromCLT;
            core.Start();

            return core.Result;
        }

        /// <summary>
        /// Always true, whatever the arguments.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
