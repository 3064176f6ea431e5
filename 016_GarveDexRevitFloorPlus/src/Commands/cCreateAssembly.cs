/*
 * Revit command that gives Core the UI application, its class name as Action and the matching
 * localized transaction name, runs Core and returns its Result.
 */
using Ac.Mui;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using GarveDex.Common.Helpers;
using GarveDex.ElementUtils;
using GarveDex.LoggingUtility;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.MenuBuilder.Sections;

using Autodesk.Revit.DB.Analysis;
using Ac.Mui.Resources;
using GarveDex.Revit.FloorPlus.FramingAssemblies;

namespace GarveDex.Revit.FloorPlus.Commands
{
    /// <summary>
    /// Revit opens no transaction around a manual-transaction command; the called code must open
    /// its own.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cCreateAssembly : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cCreateAssembly),
                TransactionName = Localization.GetString(nameof(cCreateAssembly))
            };

            core.Start();

            return core.Result;
        }

        /// <summary>
        /// Returns true whatever the application state or selected categories.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
