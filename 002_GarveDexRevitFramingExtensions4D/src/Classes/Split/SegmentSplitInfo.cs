using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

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
    }
}
