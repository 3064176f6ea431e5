using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public partial class FramingUpdater
    {
        /// <summary>
        /// Updates the frame: stores its model (its segments, managers and splits as they stand now) on its host
        /// under its layer's keys, unless the user cancelled the update in the progress window. The frame's
        /// elements are made by the engine's creators, which this build does not hold. True where the update was
        /// cancelled; the progress window is hidden when <paramref name="hideProgressWhenDone"/>.
        /// </summary>
        public bool UpdateFrame(TotalFrame frame, bool hideProgressWhenDone = true)
        {
            var cancelled = Progress.IsShown && Progress.WasTerminatedByUser;
            if (!cancelled)
                frame.PersistOn(_frameManager.FrameHost, frame.LayerInfo?.MainLayer);
            if (hideProgressWhenDone && Progress.IsShown)
                Progress.Hide();
            return cancelled;
        }
    }
}
