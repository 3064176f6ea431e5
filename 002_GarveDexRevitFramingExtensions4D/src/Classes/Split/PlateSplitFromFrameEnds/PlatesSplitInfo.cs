using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    /// <summary>How the plates of each row (top plates, top cover, bottom plates, bottom pad) end at a frame end: one split a plate.</summary>
    public class PlatesSplitInfo
    {
        public List<FrameJoinSplitData> TopPlate { get; set; } = new List<FrameJoinSplitData>();

        public List<FrameJoinSplitData> TopCover { get; set; } = new List<FrameJoinSplitData>();

        public List<FrameJoinSplitData> BottomPlate { get; set; } = new List<FrameJoinSplitData>();

        public List<FrameJoinSplitData> BottomPad { get; set; } = new List<FrameJoinSplitData>();

        /// <summary>No plate of any row is lengthened at the end.</summary>
        public bool LengthenIsZero() =>
            new[] { TopPlate, TopCover, BottomPlate, BottomPad }.Where(x => x != null).SelectMany(x => x).All(x => x == null || x.LengthenIsZero());
    }
}
