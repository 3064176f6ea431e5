/*
 * Revit external command that frames all additional layers. Execute builds a Core with the
 * cFrameAllAditionalLayers action and a localized transaction name, starts it, and returns its
 * Result.
 */
using System;
using Ac.Mui;
using GarveDex.Revit.Extentions;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands.Frame
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cFrameAllAditionalLayers : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData,
            ref string message, ElementSet elements)
        {
            var instance = new Core
            {
                UiApp = commandData.Application,
                Action = "cFrameAllAditionalLayers",
                TransactionName = Localization.GetString("cFrameAllAditionalLayers")
            };
            instance.Start();
            return instance.Result;
        }

        /// <summary>
        /// Reports the command as available whatever the application state or the selected
        /// categories.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
