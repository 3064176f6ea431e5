using Autodesk.Revit.UI;
using GarveDex.Revit.FramingDimensioning.Plugin.Starts;

namespace GarveDex.Revit.FramingDimensioning.Plugin
{
    /// <summary>
    /// The smart tagging configuration command's run (cSmartTaggingConfiguration hands it to Core). The panel it
    /// shows is not among these files, so the run shows nothing and ends Cancelled, changing nothing.
    /// </summary>
    public class ShowSmartTagsPanel : ICommandStart
    {
        public Result Start(UIApplication uiApp)
        {
            return Result.Cancelled;
        }
    }
}
