using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame;

namespace GarveDex.Revit.FramingExtensions4D.Classes.StartUp
{
    public static partial class FramingStartupUtils
    {
        /// <summary>
        /// What the framing tool sets up when the host starts: the updater that copies frames with their hosts.
        /// </summary>
        public static void OnAppStartup(UIControlledApplication application)
        {
            FrameCopyTriggerUpdater.RegisterUpdater(application.ActiveAddInId);
        }
    }
}
