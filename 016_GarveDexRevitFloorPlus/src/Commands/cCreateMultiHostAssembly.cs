/*
 * Starts a Core run keyed by this class's name from Revit's Execute and returns the Result Core
 * holds once Start comes back.
 */
using Ac.Mui;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using GarveDex.Common.Helpers;
using GarveDex.ElementUtils;
using GarveDex.LoggingUtility;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.FloorPlus.FramingAssemblies;
using System;

using Autodesk.Revit.DB.Analysis;
using GarveDex.Revit.MenuBuilder.Sections;
using Ac.Mui.Resources;

namespace GarveDex.Revit.FloorPlus.Commands
{
    /// <summary>
    /// Manual transaction mode means edits need transactions opened by the called code.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cCreateMultiHostAssembly : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Core is built straight from ExternalCommandData; there is no static overload for
            // callers holding only a UIApplication.
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = nameof(cCreateMultiHostAssembly),
                TransactionName = Localization.GetString(nameof(cCreateMultiHostAssembly))
            };

            core.Start();
            return core.Result;
        }
    }
}
