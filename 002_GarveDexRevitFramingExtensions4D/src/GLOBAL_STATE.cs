namespace GarveDex.Revit.FramingExtensions4D
{
    /// <summary>
    /// The state of the framing tool that runs: which tool it is and what its edition allows.
    /// </summary>
    public static partial class GLOBAL_STATE
    {
        /// <summary>
        /// The tool runs as the Ralvolix tool, which has no part assemblies, part resets or sheathing.
        /// </summary>
        public static bool IsRalvolixTool { get; set; }

        /// <summary>
        /// The edition is the light (LT) one, whose commands that need the full edition are disabled.
        /// </summary>
        public static bool IsLTVersionEdition { get; set; }

        public static bool IsLTVersion()
        {
            return IsLTVersionEdition;
        }
    }
}
