using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    /// <summary>
    /// Calculates the automatic splits of a frame's top and bottom plates.
    /// </summary>
    public interface IAutoPlateSplitter
    {
        List<SegmentSplitInfo> CalculateAutoSplitsOfPlates();
    }
}
