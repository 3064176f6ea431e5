/*
 * Starts a Core run keyed by this class's name for the active Revit application and returns the
 * Result Core holds afterwards.
 */
using Ac.Mui;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using GarveDex.CncUtils;
using GarveDex.ElementUtils;
using GarveDex.LoggingUtility;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.FloorPlus.FramingAssemblies;
using GarveDex.Revit.MenuBuilder.Sections;
using Ac.Mui.Resources;

namespace GarveDex.Revit.FloorPlus.Commands
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction around the command, so model
    /// changes in the run need transactions started by the called code.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cCalculateAssemblyDimensions : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        /// <summary>
        /// Usable from code that has a UIApplication only.
        /// </summary>
        public static Result Execute(UIApplication uiApp)
        {
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cCalculateAssemblyDimensions),
                TransactionName = Localization.GetString(nameof(cCalculateAssemblyDimensions))
            };

            core.Start();
            return core.Result;
        }
    }
}
