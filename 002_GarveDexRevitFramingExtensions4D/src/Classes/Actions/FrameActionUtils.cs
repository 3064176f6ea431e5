using System.Windows.Forms;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using System.Linq;
using Autodesk.Revit.UI;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Actions
{
    /// <summary>
    /// What framing tells the user about a framed host that it can't act on.
    /// </summary>
    public static class FrameActionUtils
    {
        /// <summary>
        /// The layers of the host's type changed since it was framed (a frame's layer is gone), so its frames can't
        /// be updated: the user is told so.
        /// </summary>
        public static void FrameHostStructureChanged(FramingHost frameHost)
        {
            MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("messageFrameHostStructureChanged") + " (" +
                                             frameHost?.DirectFrameHost?.Id + ")", MessageBoxIcon.Warning);
        }

        /// <summary>
        /// What to do with the layer of the host: frame it where it has no frame yet; else the action chosen for all
        /// framed layers, or, where none is chosen yet, the one the user picks (update the frame, delete it and frame
        /// anew, or remove all the host's frames and frame anew), which then holds for the layers that follow.
        /// <paramref name="wallAndFrames"/> is the host with its frames, the layer's frame first. The user's cancel
        /// gives <see cref="FrameAction.PromtToSelectAction"/>: nothing is done.
        /// </summary>
        public static FrameAction PreProcessFrameHost(FramingHost frameHost, CompoundStructureLayerInfo layer, out WallAndFrames wallAndFrames, ref FrameAction frameActionForAllConflicts)
        {
            wallAndFrames = WallAndFrames.Get(frameHost);
            var framed = wallAndFrames.Frames.FirstOrDefault(x => x.LayerInfo?.MainLayer?.LayerIndex == layer.LayerIndex);
            if (framed == null)
            {
                return FrameAction.Frame;
            }

            wallAndFrames.Frames.Remove(framed);
            wallAndFrames.Frames.Insert(0, framed);
            if (frameActionForAllConflicts != FrameAction.PromtToSelectAction)
            {
                return frameActionForAllConflicts;
            }

            var dialog = new TaskDialog(ConfigAppDomain.GetComponentDisplayName())
            {
                MainInstruction = FramingLocalizationUtils.GetString("messageLayerIsFramed") + " (" + frameHost.DirectFrameHost.Id + ")",
                CommonButtons = TaskDialogCommonButtons.Cancel
            };
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, FramingLocalizationUtils.GetString("labelUpdateFrame"));
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, FramingLocalizationUtils.GetString("labelDeleteAndReframe"));
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink3, FramingLocalizationUtils.GetString("labelClearAndReframe"));
            switch (dialog.Show())
            {
                case TaskDialogResult.CommandLink1: frameActionForAllConflicts = FrameAction.Update; break;
                case TaskDialogResult.CommandLink2: frameActionForAllConflicts = FrameAction.DeleteAndReframe; break;
                case TaskDialogResult.CommandLink3: frameActionForAllConflicts = FrameAction.ClearAndReFrame; break;
            }

            return frameActionForAllConflicts;
        }
    }
}
