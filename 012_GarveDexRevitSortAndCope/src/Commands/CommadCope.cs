#region Imports
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.AppApi.v3_0_2.Controllers.Interfaces;

using GarveDex.Revit.SortAndCope.Core;
using GarveDex.Revit.SortAndCope.Utilities;
#endregion

namespace GarveDex.Revit.SortAndCope.Commands
{
    /// <summary>
    /// External Command Cope
    /// </summary>
    /// 
    /// <tag>
    /// Cope
    /// </tag> 
    /// 
    /// <class>Main</class> 
    /// 
    /// <remarks>Create a Sort and Cope</remarks>
    /// 
    /// <automation>No</automation>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class CommadCope : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// Execute only forwards the application, so Start can be called directly with a
        /// UIApplication.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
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
            // Core receives the operation as this literal string, not by class name, and
            // actionParam stays empty.
            coreBuild.action = "Cope";
            coreBuild.actionParam = "";
            coreBuild.Start();

            // The result reported is whatever Core holds after Start returns.
            return coreBuild.Result;
        }
    }
}
