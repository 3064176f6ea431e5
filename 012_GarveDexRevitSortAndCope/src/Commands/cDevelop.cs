#region Imports
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.AppApi.v3_0_2.Controllers.Interfaces;
#endregion

namespace GarveDex.Revit.SortAndCope.Commands
{
    /// <summary>
    /// External Command cDevelop
    /// </summary>
    /// 
    /// <tag>Develop</tag>
    /// 
    /// <class>cDevelop</class> 
    /// 
    /// <remarks>For Developing</remarks>
    /// 
    /// <automation>No</automation>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class cDevelop : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// Execute only forwards the application to Start.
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
            // Start does nothing with the application and always reports success.
            return Result.Succeeded;
        }
    }
}
