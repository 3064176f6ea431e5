using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    /// <summary>
    /// The automatic split of plates that are longer than the maximal timber length.
    /// </summary>
    public partial class AutoPlateSplitter
    {
        /// <summary>
        /// The plate ending at an automatic split is lengthened past it by the split lengthening of the settings.
        /// </summary>
        public static AutoSplitPlateData GetSplitLengtheningData(AutoSplitSettings autoSplitSettings)
        {
            return new AutoSplitPlateData
            {
                LengthenEnd = autoSplitSettings.SplitLengthening,
                LengthenEnds = LengthenEndType.End,
            };
        }

        /// <summary>
        /// Gives each split the lengthening of its plate past it; splits counted from the plate's end point
        /// (<see cref="AutoSplitSettings.SplitFromEndPoint"/> 1) are mirrored, so the plate starting at the split
        /// is lengthened instead.
        /// </summary>
        public static List<SegmentSplitInfo> CalculateAdditionalDataAndMirroredSplits(AutoSplitSettings autoSplitSettings, List<SegmentSplitInfo> splits)
        {
            var data = GetSplitLengtheningData(autoSplitSettings);
            if (autoSplitSettings.SplitFromEndPoint != 0)
                data = data.GetReversed();
            splits.ForEach(x => x.SetSplitLengtheningData(data));
            return splits;
        }
    }
}
