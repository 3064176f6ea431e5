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
    }
}
