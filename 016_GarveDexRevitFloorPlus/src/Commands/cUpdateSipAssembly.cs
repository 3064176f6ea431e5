/*
 * Starts a Core run under a fixed Action string and returns Core's Result.
 */
using Ac.Mui;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.AccLicensing.Enums;
using GarveDex.LoggingUtility;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.FloorPlus.FramingAssemblies;
using GarveDex.Revit.MenuBuilder.Sections;
using System;
using Ac.Mui.Resources;

namespace GarveDex.Revit.FloorPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cUpdateSipAssembly : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Action is the literal cUpdatePartOrFrameAssemblies rather than this class's name,
            // and the transaction name is looked up under the cUpdateAssemblies key, so it matches
            // that command's label.
            Core core = new Core
            {
                UiApp = commandData.Application,
                Action = "cUpdatePartOrFrameAssemblies",
                TransactionName = Localization.GetString(nameof(cUpdateAssemblies))
            };

            core.Start();
            return core.Result;
        }

        /// <summary>
        /// Returns true for any inputs.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
