/*
 * Revit command that builds Core through its constructor with the application, a new
 * ShowSmartTagsPanel and a localized name, then starts Core and returns its Result.
 */
using GarveDex.Revit.SmartTags.ConfigWindows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using GarveDex.Revit.FramingDimensioning.Plugin;

namespace GarveDex.Revit.FloorPlus.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    class cSmartTaggingConfiguration : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Core core = new Core(
                commandData.Application, 
                new ShowSmartTagsPanel(), 
                Localization.GetString(GetType().Name));
            
            core.Start();

            return core.Result;
        }
    }

}
