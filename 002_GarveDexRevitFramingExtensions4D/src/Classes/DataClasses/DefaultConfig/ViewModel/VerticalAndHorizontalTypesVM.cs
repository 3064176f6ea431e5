/*
 * Holds settings for vertical and horizontal elements as two separate instances of one shape, each
 * holding five rule-parameter values.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public class VerticalAndHorizontalTypesVM
    {
        /// <summary>
        /// Both properties are plain auto-properties with no initializer, so they stay null until a
        /// caller assigns them.
        /// </summary>
        public TypeSettingsVM VerticalElementsSettings { get; set; }
        public TypeSettingsVM HorizontalElementsSettings { get; set; }
    }

    /// <summary>
    /// Each value is a separate rule-parameter object, and none of them is created here.
    /// </summary>
    public class TypeSettingsVM
    {
        public GarveDex.Revit.FramingExtensions4D.Forms.RP.RuleParameterExtended SelectedType { get; set; }
        public GarveDex.Revit.FramingExtensions4D.Forms.RP.RuleParameterExtended Width { get; set; }
        public GarveDex.Revit.FramingExtensions4D.Forms.RP.RuleParameterExtended Depth { get; set; }
        public GarveDex.Revit.FramingExtensions4D.Forms.RP.RuleParameterExtended DepthByLayer { get; set; }
        public GarveDex.Revit.FramingExtensions4D.Forms.RP.RuleParameterExtended UseForAll { get; set; }
    }
}
