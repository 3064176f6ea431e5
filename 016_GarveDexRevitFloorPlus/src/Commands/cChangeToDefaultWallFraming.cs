/*
 * Revit command that runs Core's default wall framing action through a static Start, which can
 * take a callback and a flag that chooses how Core is started. Execute uses the defaults: no
 * callback and checkForLicence true.
 */
using System;
using GarveDex.Revit.FramingDimensioning.Plugin;
using GarveDex.Revit.FramingDimensioning.Plugin.Starts;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

// ReSharper disable once CheckNamespace
namespace GarveDex.Revit.FloorPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cChangeToDefaultWallFraming : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public static Result Start(UIApplication uiApp, Action calledFromCLT = null, bool checkForLicence = true)
        {
            Core core = new Core
            {
                UiApp = uiApp,
                Action = "cChangeToDefaultWallFraming",
                TransactionName = Ac.Mui.Localization.GetString("cChangeFramingToDefault", "Change Floor Framing to Default"),
                CalledFromCLT = calledFromCLT
            };
            // True calls Start and false calls StartProtected; the Result is read from Core the
            // same way in both cases.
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
        /// Returns true for any application and category set.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
