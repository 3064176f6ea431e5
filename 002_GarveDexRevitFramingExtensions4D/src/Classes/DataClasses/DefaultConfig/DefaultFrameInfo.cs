namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The framing settings of a layer: the configuration a frame was made with, in parts.
    /// </summary>
    public class DefaultFrameInfo
    {
        public CommonFramingSettings DefaultCommonFramingSettings { get; set; } = new CommonFramingSettings();
    }
}
