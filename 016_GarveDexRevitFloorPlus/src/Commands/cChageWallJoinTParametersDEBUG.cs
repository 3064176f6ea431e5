/*
 * Revit command that starts Core with the wall join action and reports Core's Result. It also has
 * an availability method that returns true in every case.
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
    public class cChageWallJoinTParametersDEBUG : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = "cChageWallJoinTParametersDEBUG",
                TransactionName = Ac.Mui.Localization.GetString("cModifyJoin", "Modify Floor Framing")
            };
            core.Start();

            return core.Result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
