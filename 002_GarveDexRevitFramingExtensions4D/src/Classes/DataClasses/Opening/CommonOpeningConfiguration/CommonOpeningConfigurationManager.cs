namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration
{
    /// <summary>
    /// The opening configuration that all openings of a framing configuration share. A framing configuration stores
    /// none (FrameConfigurationData.CommonOpeningConfig is not kept), so the dialog does not offer it.
    /// </summary>
    public static class CommonOpeningConfigurationManager
    {
        public static bool EnableCommonOpeningConfigurations => false;
    }
}
