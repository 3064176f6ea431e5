using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Frame
{
    public static class FrameSideUtilities
    {
        /// <summary>An opening has elements at its left and right side.</summary>
        public static bool IsValidOpeningSide(FrameSide side) => side == FrameSide.Left || side == FrameSide.Right;

        public static string GetOpeningSideCaption(this FrameSide side) => side.GetDescription();
    }
}
