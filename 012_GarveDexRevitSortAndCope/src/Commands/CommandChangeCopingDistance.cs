/*
 * Hands the "ChangeCopingDistance" action to the shared Core engine for the current Revit session
 * and returns the result Core reports. The command holds no logic of its own beyond choosing that
 * action.
 */
#region Imports
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.AppApi.v3_0_2.Controllers.Interfaces;

using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.SortAndCope.Core;
using GarveDex.Revit.SortAndCope.Forms;
using GarveDex.Revit.SortAndCope.Properties;
using GarveDex.Revit.SortAndCope.Utilities;
using GarveDex.Revit.UnitUtilities;
#endregion

namespace GarveDex.Revit.SortAndCope.Commands
{
    /// <summary>
    /// Change coping distance
    /// </summary>
    /// 
    /// <tag>CopeChangeDistForSelected</tag>
    /// 
    /// <remarks> Change coping distance </remarks>
    /// 
    /// <automation>No</automation>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class CommandChangeCopingDistance : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The message and element set are not used, so nothing is reported back through
            // message.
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
            // A new Core instance is created for each invocation.
            Core.Core coreBuild = new Core.Core();
            coreBuild.uiApp = UiApp;
            // This action string is the value that sets this command apart from its sibling
            // commands; actionParam stays empty.
            coreBuild.action = "ChangeCopingDistance";
            coreBuild.actionParam = "";
            // All fields are assigned before Start, and Result is read only afterwards.
            coreBuild.Start();

            // Core's outcome goes straight back to Revit.
            return coreBuild.Result;
        }
    }
}
