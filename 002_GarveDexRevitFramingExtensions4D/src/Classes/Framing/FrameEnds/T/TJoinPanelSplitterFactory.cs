/*
 * Chooses the splitter for a wall's framing manager. Frames whose FramePanels setting is on get a
 * TJoinPanelSplitter, and all other frames get TJoinPanelSplitterObsoleteFramePanels, all built
 * from the manager's frame, connection info, host profile and document.
 */
using Autodesk.Revit.DB;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    public static class TJoinPanelSplitterFactory
    {
        public static TJoinPanelSplitterBase Create(WallFramingManager frameManager)
        {
            if (frameManager.Frame.SplitTConnectionByTButtSettings())
            {
                return new TJoinPanelSplitter(frameManager.Frame, frameManager.WallConnectionInfo, frameManager.FrameHostProfile, frameManager.FrameHost.Document);
            }
            return new TJoinPanelSplitterObsoleteFramePanels(frameManager.Frame, frameManager.WallConnectionInfo, frameManager.FrameHostProfile, frameManager.FrameHost.Document);
        }

        /// <summary>
        /// Reports the frame's FramePanels setting, which decides the choice in Create.
        /// </summary>
        public static bool SplitTConnectionByTButtSettings(this Classes.DataClasses.TotalFrame frame)
        {
            return frame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels;
        }
    }
}
