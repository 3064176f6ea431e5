using System.Xml.Serialization;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// A split of a frame's segments (plates as a rule): which plates it splits, why, and its settings (top or
    /// bottom, plate number, the stud or join that made it, ...).
    /// </summary>
    public class SegmentSplitInfo : AdditionalSerializableSettingsBase
    {
        public SplitReasons SplitReason { get; set; }

        /// <summary>
        /// How far from the split plane the split lies.
        /// </summary>
        public double SplitOffset { get; set; }

        /// <summary>
        /// All plates, or only the one of the PlateNumber setting.
        /// </summary>
        public SplitPlateTypes SplitPlateType { get; set; }

        /// <summary>
        /// The plane that the plates are split at (not stored: a Revit plane has no XML form).
        /// </summary>
        [XmlIgnore]
        public FrameDatumPlane SplitPlane { get; set; }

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
