/*
 * Opens an update link when the command runs. The link comes from the component's UpdateUrl
 * parameter when that value is non-null, and from the UpdateUrl field otherwise.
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
    public class cUpdate : IExternalCommand
    {
        /// <summary>
        /// This field is public, static and not readonly, so other code can replace the fallback at
        /// runtime.
        /// </summary>
        public static string UpdateUrl = "https://www.vendor.example/global/products/framing";
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            HttpLinkLauncher.OpenLink(GetUpdateURL());
            return Result.Succeeded;
        }
        
        public static string GetUpdateURL()
        {           
            // The parameter is read twice, once for the null test and once for the return.
            if (CurrentComponent.Component.Parameters.GetValue("UpdateUrl") != null)
            {
                return CurrentComponent.Component.Parameters.GetValue("UpdateUrl");
            }              
            return UpdateUrl;           
        }
    }
}
