/*
 * Shows the About dialog. It first configures the app domain with the current language, the
 * product identifiers and the help address from EHelpWeb. It then resets the culture, selects the
 * display language and gives the dialog the package details, component id and a localized label.
 */
#region Imports

using Ac.AppApi.v3_0_2.Controllers.Interfaces;
using Ac.Mui;
using GarveDex.CommonControls.About;
using GarveDex.LicensingUtils;
using GarveDex.Revit.SortAndCope.Properties;
using GarveDex.Utilities.AppDomainUtils;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Mui = Ac.Mui;
#endregion

namespace GarveDex.Revit.SortAndCope.Commands
{
    /// <summary>
    /// External Command About
    /// </summary>
    /// 
    /// <tag>About</tag>
    /// 
    /// <class>cAbout</class>
    /// 
    /// <remarks>About the Plugin</remarks>
    /// 
    /// <automation>No</automation>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), Journaling(JournalingMode.UsingCommandData)]
    public class About : IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// Revit's entry point. It ignores message and elements and passes the UI application to
        /// Start.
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
            //Set EHelpUrl
            ConfigAppDomain.InitAppDomain(Mui.Localization.Language, Resources.ApplicationData_ProductH40, Resources.ApplicationData_SubProductH40, EHelpWeb.GetHelpURL());

            // InitAppDomain above receives the language already in effect, before the language is
            // read again from the app domain on the next steps.
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();

            //Set Local Path
            Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");

            // The label is fetched after Language is assigned, so it comes from the newly selected
            // language.
            string labelAboutText = Mui.Localization.GetString("labelAboutText");

            //Call Class of show About Dialog
            FormAbout.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package, CurrentComponentId.Id, labelAboutText);

            // Succeeded is returned however the dialog is closed, because nothing from it is
            // inspected.
            return Result.Succeeded;
        }
    }
}
