#region Imports
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.AppApi.v3_0_2.Controllers.Interfaces;
#endregion
namespace GarveDex.Revit.SortAndCope.Commands
{
    /// <summary>
    /// External Command CopingAlong2
    /// </summary>
    /// 
    /// <tag>
    /// CopeAlong2 
    /// </tag> 
    /// 
    /// <class>Main</class>
    /// 
    /// <remarks>Cope along: vertical cutting, system: host, rotation: LowLevel</remarks>
    /// 
    /// <automation>No</automation>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class CommandCopingAlong2 : IExternalCommand, ISmartRevitAppWithResult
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
            // Core receives this literal action name, which differs from the tag "CopeAlong2".
            // actionParam stays empty.
            coreBuild.action = "CopingAlong2";
            coreBuild.actionParam = "";
            coreBuild.Start();

            // Core's result after Start is returned unchanged.
            return coreBuild.Result;
        }
    }
}
