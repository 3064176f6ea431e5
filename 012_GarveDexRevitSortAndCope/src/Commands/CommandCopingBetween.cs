/*
 * Passes the "CopingBetween" action to the Core engine with the active UI application and returns
 * the status Core produces. It adds no checks of its own.
 */
#region Imports
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.AppApi.v3_0_2.Controllers.Interfaces;
#endregion
namespace GarveDex.Revit.SortAndCope.Commands
{
    /// <tag>
    /// CopeBetween 
    /// </tag>
    /// 
    /// <class>Main</class>
    /// 
    /// <remarks>Create Cope Between</remarks>
    /// 
    /// <automation>No</automation>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class CommandCopingBetween : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The message and elements arguments are ignored, so errors surface only through the
            // returned Result.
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
            // This action value distinguishes the command from its siblings, and actionParam is
            // empty.
            coreBuild.action = "CopingBetween";
            coreBuild.actionParam = "";
            // Start is called only after every field is set, because those fields are Core's sole
            // input here.
            coreBuild.Start();

            // Core's status is returned unchanged.
            return coreBuild.Result;
        }
    }
}
