#region Imports
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.AppApi.v3_0_2.Controllers.Interfaces;
#endregion
namespace GarveDex.Revit.SortAndCope.Commands
{
    /// <summary>
    /// External Command cCopingTruss
    /// </summary>
    /// 
    /// <tag>
    /// CopingCopingTruss 
    /// </tag>
    /// 
    /// <class>Main</class> 
    /// 
    /// <remarks>Cope Truss</remarks>
    /// 
    /// <automation>No</automation>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class CommandCopingTruss : IExternalCommand, ISmartRevitAppWithResult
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
            // Core receives this literal action name, which differs from the tag
            // "CopingCopingTruss". actionParam stays empty.
            coreBuild.action = "CopingTruss";
            coreBuild.actionParam = "";
            coreBuild.Start();

            // Core's result after Start is returned unchanged.
            return coreBuild.Result;
        }
    }
}
