/*
 * Revit command that gives Core the application, the opening configuration Action and a localized
 * transaction name, starts it, and returns Core's Result.
 */
using System;
using GarveDex.Revit.FramingDimensioning.Plugin;
using GarveDex.Revit.FramingDimensioning.Plugin.Starts;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cSaveOpeningConfiguration : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = "cSaveOpeningConfiguration",
                TransactionName = Ac.Mui.Localization.GetString(nameof(cSaveOpeningConfiguration))
            };
            core.Start();

            // Revit receives Core's Result unchanged; message and elements stay as they came in.
            return core.Result;
        }
    }
}
