namespace GarveDex.Revit.FramingExtensions4D.Classes.Split
{
    public partial class SegmentSplitInfo
    {
        private const string SplitLengtheningDataKey = "SplitLengtheningData";

        /// <summary>
        /// How far the plates are lengthened past the split; null where the split has no such data.
        /// </summary>
        public AutoSplitPlateData GetSplitLengtheningData()
        {
            return GetSetting(SplitLengtheningDataKey, out AutoSplitPlateData data) ? data : null;
        }

        public void SetSplitLengtheningData(AutoSplitPlateData data)
        {
            SetSerializedSetting(SplitLengtheningDataKey, data);
        }
    }
}
