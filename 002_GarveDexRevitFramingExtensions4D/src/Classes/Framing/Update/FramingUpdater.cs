using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Updates the frame of a host's layer after its settings, host or joins changed.
    /// </summary>
    public partial class FramingUpdater
    {
        public readonly WallFramingManager _frameManager;

        public readonly TotalFrame _frame;

        public FramingUpdater(FramingHost frameHost, TotalFrame frame)
        {
            _frame = frame;
            _frameManager = WallFramingManager.GetFrameManager(frameHost, frame);
        }

        /// <summary>
        /// The updater runs for an apply manager (a configuration window that applies its changes).
        /// </summary>
        public bool IsApplyManagerUpdater { get; set; }

        public static FramingUpdater GetUpdaterForFrame(FramingHost frameHost, TotalFrame frame)
        {
            return new FramingUpdater(frameHost, frame);
        }

        /// <summary>
        /// Shows the progress bar that the update reports to.
        /// </summary>
        public static void StartProgress(bool resetWindowState, string title = "", bool showCancelButton = false)
        {
            Progress.Show(title, resetWindowState);
            if (showCancelButton)
                Progress.ShowCancelButton();
        }
    }
}
