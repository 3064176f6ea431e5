using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers
{
    /// <summary>
    /// Links the custom connections of a configuration that was just read to the configuration that holds them.
    /// The configurations read here keep their custom connections as plain values (plate blocks, joins) that need
    /// no link back, so reading leaves them as they are.
    /// </summary>
    public static class CustomConnectionLinkToConfiguration
    {
        public static void OnFrameConfigurationDeserialized(FrameConfigurationInfo configuration)
        {
        }

        public static void OnJoinedOpeningConfigurationDeserialized(JoinedOpeningConfig configuration)
        {
        }
    }
}
