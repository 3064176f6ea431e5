/*
 * Starts a Core run keyed by this class's name from Revit's Execute and returns the Result left on
 * Core after Start.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.AccLicensing.Enums;
using GarveDex.LoggingUtility;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.FloorPlus.FramingAssemblies;
using GarveDex.Revit.MenuBuilder.Sections;
using System;
using Ac.Mui.Resources;

namespace GarveDex.Revit.FloorPlus.Commands
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction around Execute; edits during the
    /// run need transactions opened by the called code.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cUpdateAssembliesPartially : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cUpdateAssembliesPartially),
                TransactionName = Localization.GetString(nameof(cUpdateAssembliesPartially))
            };

            core.Start();
            return core.Result;
        }
    }
}
