/*
 * Starts a Core run under a fixed Action string rather than its class name and returns Core's
 * Result.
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
using GarveDex.Revit.FloorPlus.AdditionalElements;

namespace GarveDex.Revit.FloorPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cShowAdditionalElementsFloatingMenuRibbon : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Revit's Execute reaches this with only the UIApplication.
        /// </summary>
        public static Result Start(UIApplication uiApp, Action calledFromCLT = null)
        {
            Core core = new Core
            {
                UiApp = uiApp,
                Action = "cShowAddModifyElementsFloatingMenu",
                TransactionName = Localization.GetString("cShowAdditionalElementsFloatingMenu")
            };

            core.Start();
            return core.Result;
        }
    }
}
