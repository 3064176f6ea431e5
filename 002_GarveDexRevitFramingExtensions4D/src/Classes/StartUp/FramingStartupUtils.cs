using System;
using Autodesk.Revit.UI;
using GarveDex.Common.Excecutors.Implementations;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame;

namespace GarveDex.Revit.FramingExtensions4D.Classes.StartUp
{
    public static partial class FramingStartupUtils
    {
        /// <summary>
        /// What the framing tool sets up when the host starts: the updater that copies frames with their hosts, and the
        /// executor ("Ac.FramingTaskExecutor") that runs the framing windows' work (Apply, the missing types report's
        /// buttons) in the host's API context.
        /// </summary>
        public static void OnAppStartup(UIControlledApplication application)
        {
            FrameCopyTriggerUpdater.RegisterUpdater(application.ActiveAddInId);
            AppDomain.CurrentDomain.SetData("Ac.FramingTaskExecutor", new Action<Action>(new ActionExecutor(null).Execute));
        }
    }
}
