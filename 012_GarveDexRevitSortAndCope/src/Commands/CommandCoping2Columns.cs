/*
 * Runs the Core engine with the "Coping2Columns" action for the active session and returns Core's
 * result. Only the action name differs from the other coping commands.
 */
#region Imports
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.AppApi.v3_0_2.Controllers.Interfaces;
using GarveDex.Revit.SortAndCope.Core;
#endregion
namespace GarveDex.Revit.SortAndCope.Commands
{
    /// <tag>Coping_2_Columns</tag>
    /// 
    /// <class>Main</class>
    /// 
    /// <remarks>Add Copings to Columns</remarks>
    /// 
    /// <automation>No</automation>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class CommandCoping2Columns : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The message and elements arguments are ignored, and only the UI application reaches
            // Start.
            return Start(commandData.Application);
        }

        /// <summary>
        /// Execution to Revit
        /// </summary>
        /// 
        /// <param name="UiApp">Represents the Revit UI Application</param>
        /// 
        /// <returns>Status Result</returns>
        public Result Start(UIApplication UiApp)
        {
            Core.Core coreBuild = new Core.Core();
            coreBuild.uiApp = UiApp;
            // The action name selects the work; no extra parameter is given, so actionParam is
            // empty.
            coreBuild.action = "Coping2Columns";
            coreBuild.actionParam = "";
            // Start must follow the field assignments, because Core gets its inputs only through
            // those fields.
            coreBuild.Start();

            // Result is read after Start has finished.
            return coreBuild.Result;
        }
    }
}
