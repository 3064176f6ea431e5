/*
 * Revit command that hands Core the UI application, its class name as Action and the matching
 * localized transaction name, starts it and returns its Result.
 */
using Ac.Mui;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using GarveDex.CncUtils;
using GarveDex.ElementUtils;
using GarveDex.LoggingUtility;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.FloorPlus.FramingAssemblies;
using GarveDex.Revit.MenuBuilder.Sections;
using System;
using Ac.Mui.Resources;

namespace GarveDex.Revit.FloorPlus.Commands
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction around the command; edits during
    /// the run need transactions the called code opens.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cWritePositionsForCNCMarking : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cWritePositionsForCNCMarking),
                TransactionName = Localization.GetString(nameof(cWritePositionsForCNCMarking))
            };

            core.Start();
            return core.Result;
        }
    }
}
