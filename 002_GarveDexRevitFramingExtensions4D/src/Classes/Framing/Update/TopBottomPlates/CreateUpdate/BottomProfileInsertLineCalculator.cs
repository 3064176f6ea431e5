using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// The bottom plates' side of the lines that framing elements are inserted along.
    /// </summary>
    public static class BottomProfileInsertLineCalculator
    {
        /// <summary>
        /// The flange (width) of the bottom plate that the studs meet; with <paramref name="onlyPlacedBeams"/>, 0
        /// when the segment has no beam left in the document.
        /// </summary>
        public static double GetLastConnectableElementFlange(TotalFrame frame, Document doc, ProfileSegment segment,
            bool onlyPlacedBeams)
        {
            if (onlyPlacedBeams && segment.ProfileCurve.GetAllBeams(doc, true).Count == 0)
            {
                return 0;
            }

            return PlateFrameExtensionUtils.GetLastPlateWidth(frame?.DefaultFrameInfo?.BottomPlateSettings);
        }
    }
}
