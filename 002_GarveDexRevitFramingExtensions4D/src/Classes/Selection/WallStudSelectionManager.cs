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
        /// The selected or picked element that passes the filter, with the picked point; null when none is picked.
        /// </summary>
        public static FamilyInstance GetSingleStudOrInstance(UIDocument uiDoc, out XYZ pickedPoint, string message, ISelectionFilter filter) =>
            StudSelectionManager.GetSingleStud(uiDoc, filter, out pickedPoint, message);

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
