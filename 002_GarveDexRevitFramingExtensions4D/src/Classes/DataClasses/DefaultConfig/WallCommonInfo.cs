namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The wall framing settings common to the whole frame (its side offsets among its rule parameters), as a section
    /// of the framing configuration.
    /// </summary>
    public partial class WallCommonInfo : RuleParameterTypeInfoBase
    {
        public WallCommonInfo()
        {
            GroupName = nameof(WallCommonInfo);
        }

        /// <summary>How far the frame stands off its host's left end (the "LeftOffset" rule parameter).</summary>
        public double LeftOffset { get; set; }

        /// <summary>How far the frame stands off its host's right end (the "RightOffset" rule parameter).</summary>
        public double RightOffset { get; set; }
    }
}
