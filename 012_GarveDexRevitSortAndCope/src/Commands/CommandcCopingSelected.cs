#region Imports
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.AppApi.v3_0_2.Controllers.Interfaces;
#endregion
namespace GarveDex.Revit.SortAndCope.Commands
{
    /// <tag>
    /// CopeSelected
    /// </tag>
    /// 
    /// <class>Main</class>
    /// 
    /// <remarks>Create a Sort and Cope of two selected Elements</remarks>
    /// 
    /// <automation>No</automation>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class CommandcCopingSelected : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// Execute only forwards the application, so Start can also be used directly.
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
            // The literal action name is handed to Core. Renaming this class does not change it,
            // and actionParam stays empty.
            coreBuild.action = "CopingSelected";
            coreBuild.actionParam = "";
            coreBuild.Start();

            // The result comes from Core once Start has run.
            return coreBuild.Result;
        }
    }
}
