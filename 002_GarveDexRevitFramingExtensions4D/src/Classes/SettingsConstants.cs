/*
 * Names the string keys under which split infos and frame segments store their settings, so the
 * code that writes a setting and the code that reads it use the same key.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// Keys of the settings that split infos and frame segments carry.
    /// </summary>
    public static class SettingsConstants
    {
        public const string SplitTop = "SplitTop";
        public const string SplitBottom = "SplitBottom";
        public const string TJoinnerUID = "TJoinnerUID";
        public const string PlateRowNumber = "PlateRowNumber";
        public const string PlateNumber = "PlateNumber";
        public const string SplitingStudUID = "SplitingStudUID";
        public const string SplitReasonIsAutoPlateSplit = "SplitReasonIsAutoPlateSplit";
        /// <summary>
        /// Automatic plate splitting removes every split whose setting under this key reads true,
        /// lays those plates again, then computes new splits.
        /// </summary>
        public const string SplitReasonIsAutoPlateSplitWithFreeDistance = "SplitReasonIsAutoPlateSplitWithFreeDistance";
        public const string AutoPlateSplitWithFreeDistanceSplitPoint = "AutoPlateSplitWithFreeDistanceSplitPoint";
        public const string NoggingNumber = "NoggingNumber";
        public const string IndexOfNoggingsInNoggingManager = "IndexOfNoggingsInNoggingManager";
        public const string SplitPoint = "SplitPoint";
        public const string SplitStudGap = "SplitStudGap";
    }
}
