using System.Windows.Forms;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingDimensioning.Plugin.Starts;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using GarveDex.Revit.SmartTags.ConfigWindows;

namespace GarveDex.Revit.FramingDimensioning.Plugin
{
    /// <summary>
    /// The smart tagging configuration command's run (cSmartTaggingConfiguration hands it to Core; the shop-drawing
    /// window's smart tags button too): the tagging configurations of the smart tags folder (the default one where the
    /// folder holds none) in the smart tags panel, with the open document's tag types; OK saves them all.
    /// </summary>
    public class ShowSmartTagsPanel : ICommandStart
    {
        public Result Start(UIApplication uiApp)
        {
            GLOBAL_SETTINGS.DocumentStatic = uiApp.ActiveUIDocument.Document;
            var repository = TaggingRepository.GetRepository();
            var configurations = repository.Get();
            if (configurations.Count == 0)
                configurations.Add(TaggingConfiguration.CreateDefault());
            configurations.ForEach(x => x.SetDefaultRuleTabNames());
            using (var panel = new SmartTagsPanel(configurations, TaggingRepository.GetTagTypes, Ac.Mui.Localization.GetString("cSmartTaggingConfiguration")))
            {
                if (panel.ShowDialog() != DialogResult.OK)
                    return Result.Cancelled;
            }
            configurations.ForEach(repository.Save);
            return Result.Succeeded;
        }
    }
}
