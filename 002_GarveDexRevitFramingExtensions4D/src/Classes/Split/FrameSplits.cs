using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    ///     Contains the splits data of all the beams in a frame.
    /// <para>Date: 29/07/2015</para>
    /// </summary>
    public class SegmentSplits
    {

        /// <summary>
        ///     Gets/sets the splits
        /// </summary>
        public List<SegmentSplitInfo> Splits { get; set; } = new List<SegmentSplitInfo>();

    }

    /// <summary>
    ///     Holds the splits of a frame
    ///     <para>Date: 23/08/2015</para>
    /// </summary>
    public class FrameSplits {

        #region Properties

        /// <summary>
        ///     Holds the list of splits of a frame.
        ///     <para>Date: 23/08/2015</para>
        /// </summary>
        public List<SegmentSplitInfo> Splits { get; set; } = new List<SegmentSplitInfo>();

        public Split.StudSplit.StudSplitRepository StudSplits { get; set; } = new Split.StudSplit.StudSplitRepository();

        #endregion


        #region Public Methods
        /// <summary>
        ///     Removes all splits at the start/end of a plate number in all beams
        ///     <para>Date: 23/08/2015</para>
        /// </summary>
        /// <param name="isTopPlate">The selected beam type</param>
        /// <param name="plateNumber">The selected plate number</param>
        public bool RemovePlateSplits(bool isTopPlate, int plateNumber)
        {
            if (Splits == null) { return false; }


            return Splits.RemoveAll(x =>
            {
                var splitTopOrBottom = isTopPlate ? SettingsConstants.SplitTop : SettingsConstants.SplitBottom;
                var isTopBottom = x.GetSettingBool(splitTopOrBottom);
                var plateNum = x.GetSettingInt(SettingsConstants.PlateNumber);
                return (isTopBottom && plateNum == plateNumber && x.SplitReason== SplitReasons.TopBottomPlateSplit);
            }) > 0;
        }
        #endregion


    }
}
