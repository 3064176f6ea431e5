/*
 * Revit external command that updates a part assembly. The Revit entry point forwards to the
 * static Execute, which builds a Core with the cUpdatePartAssembly action and a transaction name
 * looked up through Ac.Mui.Localization. It then starts Core and returns its Result.
 */
using System;
using Ac.Mui;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.Extentions.PartAssembly;
using GarveDex.Revit.Licensing;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;
using GarveDex.Revit.SmartTags;

namespace GarveDex.Revit.FloorPlus.Commands.Assembly
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cUpdatePartAssembly : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Execute(commandData.Application);
        }

        public static Result Execute(UIApplication uiApp)
        {
            var instance = new Core
            {
                UiApp = uiApp,
                Action = "cUpdatePartAssembly",
                TransactionName = Ac.Mui.Localization.GetString("cUpdatePartAssembly")
            };
            instance.Start();
            return instance.Result;
        }
    }
}
