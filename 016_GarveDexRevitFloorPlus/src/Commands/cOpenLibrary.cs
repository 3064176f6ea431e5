/*
 * Revit command that runs the library action through Core and returns Core's Result. The static
 * Execute overload takes only a UIApplication, so other code can start it directly.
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
    public class cOpenLibrary : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        public static Result Execute(UIApplication uiApp)
        {
            // The Action literal and the nameof key are both cOpenLibrary, so one string names
            // both the action and the localized transaction.
            Core core = new Core
            {
                UiApp = uiApp,
                Action = "cOpenLibrary",
                TransactionName = Ac.Mui.Localization.GetString(nameof(cOpenLibrary))
            };
            core.Start();

            return core.Result;
        }

    }
}
