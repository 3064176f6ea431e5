/*
 * Opens a help link from the command or from GetHelp, both using the URL from GetHelpUrl.
 * cAbout.Init also passes that URL into app domain setup.
 */
using GarveDex.Revit.FramingDimensioning.Plugin;
using GarveDex.Revit.FramingDimensioning.Plugin.Starts;
using GarveDex.Utilities.WebUtils;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FloorPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class cEHelp : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            HttpLinkLauncher.OpenLink(GetHelpUrl());
            return Result.Succeeded;
        }
        
        public static string GetHelpUrl()
        {
            string url = "https://docs.vendor.example/3d-modeling-and-design/wood-framing";
             
            // A non-null EHelpUrl component parameter overrides the built-in default, and a null
            // value leaves the default in place. The parameter is read twice, once to test it and
            // once to use it.
            if (CurrentComponent.Component.Parameters.GetValue("EHelpUrl") != null)
            {
                url = CurrentComponent.Component.Parameters.GetValue("EHelpUrl");
            }       
            return url;
        }

        public static void GetHelp()
        {
            HttpLinkLauncher.OpenLink(GetHelpUrl());
        }
    }
}
