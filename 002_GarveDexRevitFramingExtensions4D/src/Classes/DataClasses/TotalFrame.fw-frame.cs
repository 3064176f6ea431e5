using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using GarveDex.Revit.FramingExtensions4D.Frame;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>The frame's two end segments, left (0) and right (1).</summary>
        public List<EndFrameSegment> SideSegments { get; set; } = new List<EndFrameSegment>();

        public LeftProfileSegmentGroup<TopProfileSegment> TopLeftProfileSegmentGroup { get; set; } =
            new LeftProfileSegmentGroup<TopProfileSegment>();

        public RightProfileSegmentGroup<TopProfileSegment> TopRightProfileSegmentGroup { get; set; } =
            new RightProfileSegmentGroup<TopProfileSegment>();

        public LeftProfileSegmentGroup<BottomProfileSegment> BottomLeftProfileSegmentGroup { get; set; } =
            new LeftProfileSegmentGroup<BottomProfileSegment>();

        public RightProfileSegmentGroup<BottomProfileSegment> BottomRightProfileSegmentGroup { get; set; } =
            new RightProfileSegmentGroup<BottomProfileSegment>();

        /// <summary>The end segment on the left (Left or SideLeft) or the right side.</summary>
        public EndFrameSegment GetSideSegment(FrameSide side)
        {
            var left = side == FrameSide.Left || side == FrameSide.SideLeft;
            return SideSegments?.FirstOrDefault(x => (x.Side == FrameSide.Left || x.Side == FrameSide.SideLeft) == left);
        }

        public TopProfileSegment FindTopProfileSegment(string uid)
        {
            return TopLeftProfileSegmentGroup.Segments.Concat(TopRightProfileSegmentGroup.Segments)
                .FirstOrDefault(x => x.UID == uid);
        }

        public BottomProfileSegment FindBottomProfileSegment(string uid)
        {
            return BottomLeftProfileSegmentGroup.Segments.Concat(BottomRightProfileSegmentGroup.Segments)
                .FirstOrDefault(x => x.UID == uid);
        }

        /// <summary>
        /// How far the frame's studs stay below its top profile: its offset from the host's top and, unless
        /// <paramref name="withoutPlates"/>, its top plates and cover.
        /// </summary>
        public double GetTopOffset(bool withoutPlates)
        {
            var offset = DefaultFrameInfo?.DefaultWallOffsetsInfo?.Offsets?.TopOffset ?? 0;
            return withoutPlates
                ? offset
                : offset + PlateFrameExtensionUtils.GetTop_Plate_h(this) +
                  PlateFrameExtensionUtils.GetPlateHeight(DefaultFrameInfo?.TopCoverSettings);
        }

        /// <summary>
        /// How far the frame's studs stay above its bottom profile: its offset from the host's bottom and, unless
        /// <paramref name="withoutPlates"/>, its bottom plates and pad.
        /// </summary>
        public double GetBottomOffset(bool withoutPlates)
        {
            var offset = DefaultFrameInfo?.DefaultWallOffsetsInfo?.Offsets?.BottomOffset ?? 0;
            return withoutPlates
                ? offset
                : offset + PlateFrameExtensionUtils.GetBottom_Plate_h(this) +
                  PlateFrameExtensionUtils.GetPlateHeight(DefaultFrameInfo?.BottomPadSettings);
        }
    }
}
