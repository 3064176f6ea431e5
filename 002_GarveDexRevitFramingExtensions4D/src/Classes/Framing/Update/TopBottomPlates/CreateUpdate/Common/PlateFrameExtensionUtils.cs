using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common
{
    /// <summary>
    /// The sizes of a frame's plates, from the blocks of its plate settings: each item of a block places Count
    /// plates of its Width, stacked across the plate line; the last item is the plate the studs meet.
    /// </summary>
    public static partial class PlateFrameExtensionUtils
    {
        /// <summary>The height of the frame's top plates together.</summary>
        public static double GetTop_Plate_h(TotalFrame frame)
        {
            return GetPlateHeight(frame?.DefaultFrameInfo?.TopPlateSettings);
        }

        /// <summary>The height of the frame's bottom plates together.</summary>
        public static double GetBottom_Plate_h(TotalFrame frame)
        {
            return GetPlateHeight(frame?.DefaultFrameInfo?.BottomPlateSettings);
        }

        /// <summary>
        /// The flange (width) of the top plate that the studs meet; with <paramref name="onlyPlacedBeams"/>, 0
        /// when the segment has no beam left in the document.
        /// </summary>
        public static double GetLastConnectableElementFlangeTopPlate(TotalFrame frame, ProfileSegment segment,
            Document doc, bool onlyPlacedBeams)
        {
            if (onlyPlacedBeams && segment.ProfileCurve.GetAllBeams(doc, true).Count == 0)
            {
                return 0;
            }

            return GetLastPlateWidth(frame?.DefaultFrameInfo?.TopPlateSettings);
        }

        /// <summary>
        /// How many plates the segment holds: the beams placed on it, else as many as the row's block places.
        /// </summary>
        public static int GetPlateCount(TotalFrame frame, ProfileSegment segment, StudType studType)
        {
            var placed = segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.Count ?? 0;
            if (placed > 0)
                return placed;
            var plate = studType == StudType.BottomStud ? frame?.DefaultFrameInfo?.BottomPlateSettings : frame?.DefaultFrameInfo?.TopPlateSettings;
            return plate?.Block?.Definition?.Items?.Where(x => x.JoinItemDefinition != null).Sum(x => x.JoinItemDefinition.Count) ?? 0;
        }

        public static double GetPlateHeight(PlateSettings plate)
        {
            return plate?.Block?.Definition?.Items == null
                ? 0
                : plate.Block.Definition.Items.Where(x => x.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0)
                    .Sum(x => x.JoinItemDefinition.Count * x.JoinItemDefinition.Width);
        }

        public static double GetLastPlateWidth(PlateSettings plate)
        {
            return plate?.Block?.Definition?.Items?
                .LastOrDefault(x => x.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0)?
                .JoinItemDefinition.Width ?? 0;
        }
    }
}
