using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Updates the frame of a host's layer after its settings, host or joins changed.
    /// </summary>
    public class FramingUpdater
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

        /// <summary>
        /// Updates the frame, unless the user cancelled the update in the progress window: its members are laid
        /// again from its stored model and its host as it is now (<see cref="WallFramingManager.LayAgain"/>) and it
        /// is stored on its host under its layer's keys; a frame that can't be laid (no settings or layer stored,
        /// a host with no profile in the layer) is only stored. True where the update was cancelled; the progress
        /// window is hidden when <paramref name="hideProgressWhenDone"/>.
        /// </summary>
        public bool UpdateFrame(TotalFrame frame, bool hideProgressWhenDone = true) => UpdateFrame(frame, hideProgressWhenDone, null);

        /// <summary>
        /// Updates the frame as <see cref="UpdateFrame(TotalFrame, bool)"/>, after adding the split (where one is
        /// given) to the frame's splits; the elements laid before that <paramref name="elementsToKeep"/> names stay
        /// where the frame lays them no more. The frame is laid whole, so the other options change nothing.
        /// </summary>
        public bool UpdateFrame(TotalFrame frame, bool hideProgressWhenDone, SegmentSplitInfo split,
            bool keepJoinedFrames = false, List<ElementId> elementsToKeep = null, bool onlyOpenings = false)
        {
            if (split != null && !frame.SplitsOfFrame.Splits.Contains(split))
                frame.SplitsOfFrame.Splits.Add(split);
            var cancelled = Progress.IsShown && Progress.WasTerminatedByUser;
            if (!cancelled && !WallFramingManager.GetFrameManager(_frameManager.FrameHost, frame).LayAgain(elementsToKeep))
                frame.PersistOn(_frameManager.FrameHost, frame.LayerInfo?.MainLayer);
            if (hideProgressWhenDone && Progress.IsShown)
                Progress.Hide();
            return cancelled;
        }

        /// <summary>
        /// The short updates remake one row of plates after its splits changed; they run the whole update
        /// (<see cref="UpdateFrame(TotalFrame, bool)"/>), keeping the progress window up for the update that follows
        /// unless <paramref name="hideProgressWhenDone"/>.
        /// </summary>
        public bool ShortTopPlatesUpdate(TotalFrame frame, bool hideProgressWhenDone) => UpdateFrame(frame, hideProgressWhenDone);

        public bool ShortBottomPlatesUpdate(TotalFrame frame, bool hideProgressWhenDone) => UpdateFrame(frame, hideProgressWhenDone);

        public bool ShortTopCoverPlatesUpdate(TotalFrame frame, bool hideProgressWhenDone) => UpdateFrame(frame, hideProgressWhenDone);

        public bool ShortBottomPadUpdate(TotalFrame frame, bool hideProgressWhenDone) => UpdateFrame(frame, hideProgressWhenDone);

        public bool UpdateSideSegments(TotalFrame frame, bool hideProgressWhenDone, bool shortUpdate) => UpdateFrame(frame, hideProgressWhenDone);

        /// <summary>The short update of the frame's T joins, around the opening boxes; it runs the whole update, as the other short updates do.</summary>
        public bool UpdateT(List<BoundingBoxXYZ> openingBoxes) => UpdateFrame(_frame, false);

        /// <summary>
        /// Gathers the splits for the short T update: that update lays the whole frame, which reads its splits from
        /// the frame's splits, so there is nothing to gather.
        /// </summary>
        public void PrepareSplitInfo()
        {
        }

        /// <summary>The layer of the frame (its model is stored on the host under the layer's keys).</summary>
        public HostObjectLayerForConfig MainLayer => _frame?.LayerInfo?.MainLayer;

        public FrameMarker GetFrameMarker() => FrameMarker.GetFrameMarker(_frame, _frameManager.FrameHost);

        /// <summary>Stores the frame's model on its host under its layer's keys.</summary>
        public void PersistChanges() => _frame.PersistOn(_frameManager.FrameHost, MainLayer);

        /// <summary>
        /// The updater of the frame of the host's layer. The layer, the kind of configuration and whether the
        /// layers are framed by the current layer's profile are the frame's own (its layer info, its configuration,
        /// its tool settings), which the update reads from it.
        /// </summary>
        public FramingUpdater(Document doc, FramingHost frameHost, CompoundStructureLayerInfo layer, ConfigurationType configurationType,
            bool frameLayersByCurrentLayerProfile, TotalFrame frame) : this(frameHost, frame)
        {
        }
    }
}
