/*
 * Revit command that runs the framing configuration action through Core. Its Start takes an
 * optional callback and a flag that selects Start or StartProtected. Start is an instance method,
 * so callers outside Execute need a cFramingConfiguration object.
 */
using System;
using GarveDex.Revit.FramingDimensioning.Plugin;
using GarveDex.Revit.FramingDimensioning.Plugin.Starts;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

// ReSharper disable once CheckNamespace
namespace GarveDex.Revit.FloorPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cFramingConfiguration : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
        {
            Core core = new Core();
            core.UiApp = uiApp;
            core.Action = "cFramingConfiguration";
            core.TransactionName = Ac.Mui.Localization.GetString(nameof(cFramingConfiguration));
            core.CalledFromCLT = calledFromCLT;
            // The default true goes through Start, and false switches to StartProtected; Result is
            // read from Core either way.
            if (checkForLicence)
            {
                core.Start();
            }
            else
            {
                core.StartProtected();
            }

            return core.Result;
        }

        /// <summary>
        /// Returns true unconditionally.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }

}
