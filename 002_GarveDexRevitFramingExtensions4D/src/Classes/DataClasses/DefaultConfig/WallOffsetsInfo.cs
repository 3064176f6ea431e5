namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The offsets of a frame from its host's top and bottom, as a section of the framing configuration.
    /// </summary>
    public partial class WallOffsetsInfo : RuleParameterTypeInfoBase
    {
        public WallOffsetsInfo()
        {
            GroupName = nameof(WallOffsetsInfo);
        }

        public WallOffsets Offsets { get; set; } = new WallOffsets();
    }
}
