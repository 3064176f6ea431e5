#region Imports
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.AppApi.v3_0_2.Controllers.Interfaces;
using GarveDex.Utilities.WebUtils;
using GarveDex.LicensingUtils;
#endregion
namespace GarveDex.Revit.SortAndCope.Commands
{
    /// <summary>
    /// External Command Update
    /// </summary>
    /// 
    /// <tag>UpdateUrl</tag>
    /// 
    /// <class>commandUpdate</class>
    /// 
    /// <remarks> Perform Update Check Operation </remarks>
    /// 
    /// <automation>No</automation>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.UsingCommandData)]
    public class commandUpdate : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// This is a public, writable default, used only when the component has no "UpdateUrl"
        /// parameter.
        /// </summary>
        public static string UpdateUrl = "https://www.vendor.example/global/products/updates";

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
            // Success is reported whatever happens when the link is opened.
            HttpLinkLauncher.OpenLink(GetUpdateURL());

            return Result.Succeeded;
        }

        /// <summary>
        /// Get Update Link
        /// </summary>
        /// 
        /// <returns>Link of the Update Page</returns>
        public static string GetUpdateURL()
        {
            // A component "UpdateUrl" parameter overrides the default. Only null is checked, so an
            // empty value is returned as it is. The parameter is read twice.
            if (CurrentComponent.Component.Parameters.GetValue("UpdateUrl") != null)
            {
                return CurrentComponent.Component.Parameters.GetValue("UpdateUrl");
            }
            
            return UpdateUrl;
        }
    }
}
