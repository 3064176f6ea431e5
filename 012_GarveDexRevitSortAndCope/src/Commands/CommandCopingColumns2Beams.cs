/*
 * Runs the "CopingColumns2Beams" action through the shared Core engine for the current Revit
 * session and returns Core's status. Apart from the action name, the setup matches the other
 * coping commands.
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
    /// <tag>
    /// ColumnsShape 
    /// </tag> 
    /// 
    /// <class>Main</class>
    /// 
    /// <remarks>Fit selected columns to beams</remarks>
    /// 
    /// <automation>No</automation>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class CommandCopingColumns2Beams : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The message and element set are not used, and Start does all the work.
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
            // Each run builds its own Core instance rather than reusing one.
            Core.Core coreBuild = new Core.Core();
            coreBuild.uiApp = UiApp;
            // The action string names the work to perform; no parameter accompanies it.
            coreBuild.action = "CopingColumns2Beams";
            coreBuild.actionParam = "";
            // The fields must be set before this call, and Result is valid only once it returns.
            coreBuild.Start();

            return coreBuild.Result;
        }
    }
}
