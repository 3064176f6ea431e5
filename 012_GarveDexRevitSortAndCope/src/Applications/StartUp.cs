/*
 * Registers the add-in with Revit. On startup it restores the culture, stops loading if the
 * package and license check fails, picks the UI language and builds the ribbon menu. Shutdown does
 * no cleanup.
 */
#region Imports


using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.Mui;
using GarveDex.Revit.SortAndCope.Menu;
using GarveDex.Revit.SortAndCope.Properties;
using GarveDex.Revit.SortAndCope.UpdaterControl;
using GarveDex.LicensingUtils;
using GarveDex.Utilities.AppDomainUtils;
#endregion

namespace GarveDex.Revit.SortAndCope.Applications
{
    /// <summary>
    /// External Application StartUp: triggered when the application starts.
    /// </summary>
    /// 
    /// <class>StartUp</class>
    /// 
    /// <remarks>External Application startUp:
    /// triggered when the application starts.</remarks>
    /// 
    /// <automation>No</automation>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class StartUp : Autodesk.Revit.UI.IExternalApplication
    {
        public Result OnStartup(Autodesk.Revit.UI.UIControlledApplication application)
        {
            // The culture is restored first, so the license check and the language lookup both run
            // under the original culture.
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();

            //Check Package and Software License
            if (!CheckCurrentPackageAndSoftware.Check()) { return Result.Failed; }

            // This runs only after the license gate passes, and passes "en" as the default
            // language.
            Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");

            // The flag is set before Create, so the menu builder sees that it was started from
            // Revit startup.
            CreateMenu.InitializedFromRevitStartUp = true;

            CreateMenu.Create(application);

            return Result.Succeeded;
        }

        public Result OnShutdown(Autodesk.Revit.UI.UIControlledApplication application)
        {
            // Nothing is released on shutdown, and success is always reported.
            return Result.Succeeded;
        }
    }
}
