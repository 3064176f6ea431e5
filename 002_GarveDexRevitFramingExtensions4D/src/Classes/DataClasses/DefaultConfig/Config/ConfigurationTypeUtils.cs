namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public static class ConfigurationTypeUtils
    {
        /// <summary>A configuration of siding, laid horizontally or vertically.</summary>
        public static bool IsSidingConfiguration(ConfigurationType ct)
            => ct == ConfigurationType.Siding || ct == ConfigurationType.VerticalSiding;
    }
}
