using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Picks framed hosts and their frames through a frame element.
    /// </summary>
    public static partial class WallStudSelectionManager
    {
        /// <summary>
        /// The host and frame of the selected or picked frame element; null when none is picked.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, bool considerSheathing, bool includeFrameLayers)
        {
            StudSelectionManager.GetSingleStud(uiDoc, out WallAndFrames frame);
            return frame;
        }
    }
}
