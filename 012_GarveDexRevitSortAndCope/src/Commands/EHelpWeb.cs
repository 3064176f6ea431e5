#region Imports
using System;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.AppApi.v3_0_2.Controllers.Interfaces;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.WebUtils;
using GarveDex.LicensingUtils;
#endregion

namespace GarveDex.Revit.SortAndCope.Commands
{
    /// <summary>
    /// External Command cEHelpWeb
    /// </summary>
    /// 
    /// <tag>EHelpUrl</tag>
    /// 
    /// <class>cEHelpWeb:IExternalCommand</class>
    /// 
    /// <remarks> Starts the help </remarks>
    /// 
    /// <automation>No</automation>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.UsingCommandData)]
    public class EHelpWeb : IExternalCommand, ISmartRevitAppWithResult
    {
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
            // GetHelpURL is also used by About when it sets up the app domain, so both share one
            // lookup order.
            HttpLinkLauncher.OpenLink(GetHelpURL());

            return Result.Succeeded;
        }

        /// <summary>
        /// Get the EHelp Web Page
        /// </summary>
        /// 
        /// <returns>Link of the EHelp Page</returns>
        public static string GetHelpURL()
        {

            //Set EHelpWeb by LanguageCode
            if (!String.IsNullOrWhiteSpace(ConfigAppDomain.GetHelpAdress(CurrentComponent.Component)))
            {
                return ConfigAppDomain.GetHelpAdress(CurrentComponent.Component);
            }

            //Set EHelpWeb in ini
            if (CurrentComponent.Component.Parameters.GetValue("EHelpUrl") != null)
            {
                return CurrentComponent.Component.Parameters.GetValue("EHelpUrl");
            }

            //Default EHelpWeb
            return "http://www.vendor.example/products/sortcope/e-help";
        }
    }
}
