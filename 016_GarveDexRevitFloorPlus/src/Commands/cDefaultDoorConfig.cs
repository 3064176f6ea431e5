/*
 * Revit command that sets up Core one property at a time for the default door configuration
 * action, starts it, and returns its Result. It also has an availability method that always
 * returns true.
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
    public class cDefaultDoorConfig : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core();
            core.UiApp = commandData.Application;
            core.Action = "cDefaultDoorConfig";
            // The transaction name is looked up with a literal key rather than nameof, and that
            // key matches the Action string.
            core.TransactionName = Ac.Mui.Localization.GetString("cDefaultDoorConfig");
            core.Start();

            return core.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
