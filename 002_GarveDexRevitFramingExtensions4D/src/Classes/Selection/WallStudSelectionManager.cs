using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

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

        /// <summary>
        /// The host and frame of the selected or picked frame element that passes the filter (any frame element
        /// where none is given), with the element; null when none is picked.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, out FamilyInstance selectedElement, string message = "",
            ISelectionFilter filter = null, bool considerSheathing = false, bool includeFrameLayers = false, bool checkMiddleFrame = false)
        {
            selectedElement = StudSelectionManager.GetSingleStud(uiDoc, out WallAndFrames frame, filter ?? new StudSelectionFilter(true), message);
            return frame;
        }
    }
}
