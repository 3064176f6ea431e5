/*
 * Revit command whose work goes through the static Start, so other code can launch the same Core
 * action with a UIApplication and an optional callback. Execute passes no callback, which leaves
 * CalledFromCLT null.
 */
using System;
using GarveDex.Revit.FramingDimensioning.Plugin;
using GarveDex.Revit.FramingDimensioning.Plugin.Starts;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

// ReSharper disable once CheckNamespace
namespace GarveDex.Revit.FloorPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cChangeFramingParametersDEBUG : IExternalCommand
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
                Action = "cChangeFramingParametersDEBUG",
                TransactionName = Ac.Mui.Localization.GetString(nameof(cChangeFramingParametersDEBUG))
            };
            // The callback is assigned after the initializer but before Start, so Core holds it by
            // the time Start runs; a null is passed on as is.
            core.CalledFromCLT = calledFromCLT;
            core.Start();

            return core.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
