/*
 * Revit command that gives Core the UI application, its class name as Action and a matching
 * localized transaction name, starts Core and returns its Result.
 */
using Ac.Mui;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using GarveDex.CncUtils;
using GarveDex.ElementUtils;
using GarveDex.LoggingUtility;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.MenuBuilder.Sections;
using Autodesk.Revit.DB.Structure;
using System;
using Ac.Mui.Resources;
using GarveDex.Revit.FloorPlus.AdditionalElements;

namespace GarveDex.Revit.FloorPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cAllignStudsBySelectedStud : IExternalCommand
    {
        /// <summary>
        /// Revit's entry point; it passes on only the UIApplication.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        public static Result Execute(UIApplication uiApp)
        {
            // Action and TransactionName share the nameof key, so a class rename moves both the
            // action key and the resource lookup.
            Core core = new Core
            {
                UiApp = uiApp,
                Action = nameof(cAllignStudsBySelectedStud),
                TransactionName = Localization.GetString(nameof(cAllignStudsBySelectedStud))
            };

            core.Start();
            return core.Result;
        }
    }
}
