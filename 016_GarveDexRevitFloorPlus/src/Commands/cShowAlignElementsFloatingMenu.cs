/*
 * Starts a Core run keyed by this class's name for the given Revit application and returns the
 * Result Core reports.
 */
using Ac.Mui;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using GarveDex.Common.Helpers;
using GarveDex.LoggingUtility;
using GarveDex.Revit.MenuBuilder.Sections;
using System;
using Ac.Mui.Resources;

namespace GarveDex.Revit.FloorPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cShowAlignElementsFloatingMenu : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        /// <summary>
        /// Lets code that holds only a UIApplication run the same command.
        /// </summary>
        public static Result Execute(UIApplication uiApp)
        {
            // Action and the transaction-name key both come from nameof on this class, so they
            // stay in step on rename.
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cShowAlignElementsFloatingMenu),
                TransactionName = Localization.GetString(nameof(cShowAlignElementsFloatingMenu))
            };

            core.Start();
            return core.Result;
        }
    }
}
