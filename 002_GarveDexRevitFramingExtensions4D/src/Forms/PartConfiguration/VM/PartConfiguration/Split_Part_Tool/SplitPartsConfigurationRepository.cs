namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration.Split_Part_Tool
{
    /// <summary>
    /// The configurations of the split part tool (GLOBAL_PARAMETERS.GetSplitPartsConfigPath).
    /// </summary>
    public static class SplitPartsConfigurationRepository
    {
        /// <summary>
        /// True while the running tool is the split part tool: the part configuration then shows only what
        /// splitting parts uses. Set by the tool's start, like GLOBAL_STATE's tool flags.
        /// </summary>
        public static bool IsSplitPartTool { get; set; }
    }
}
