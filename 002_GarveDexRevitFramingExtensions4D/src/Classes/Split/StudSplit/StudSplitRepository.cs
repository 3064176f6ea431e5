using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    /// <summary>
    /// The splits of a frame's studs.
    /// </summary>
    public class StudSplitRepository
    {
        public List<SegmentSplitInfo> Splits { get; set; } = new List<SegmentSplitInfo>();
    }
}
