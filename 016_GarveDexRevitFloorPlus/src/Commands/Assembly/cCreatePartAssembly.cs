using System;
using Ac.Cm;
using Ac.Extensions;
using Ac.Plugin.Base.Functionality;
using Ac.Plugin.Base.UI;
using Ac.Utils;
using GarveDex.Revit.ElementUtils;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.Extentions.Categories;
using GarveDex.Revit.Extentions.PartAssembly;
using GarveDex.Revit.Extentions.Utils;
using GarveDex.Revit.FloorPlus.Extentions;
using GarveDex.Revit.Licensing;
using GarveDex.Revit.SmartTags;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;

namespace GarveDex.Revit.FloorPlus.Commands.Assembly
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cCreatePartAssembly : IExternalCommand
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
                Action = "cCreatePartAssembly",
                TransactionName = Localization.GetString("cCreatePartAssembly")
            };
            instance.Start();
            return instance.Result;
        }
    }
}
