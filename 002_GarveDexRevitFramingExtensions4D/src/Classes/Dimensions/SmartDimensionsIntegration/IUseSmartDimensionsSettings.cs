using GarveDex.Repository.Configuration;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    /// <summary>
    /// Settings that can dimension with a smart dimensions configuration, and the one they use.
    /// </summary>
    public interface IUseSmartDimensionsSettings
    {
        bool UseSmartDimensionCofiguration { get; set; }

        ConfigurationNameAndGuid SmartDimensionsConfiguration { get; set; }
    }
}
