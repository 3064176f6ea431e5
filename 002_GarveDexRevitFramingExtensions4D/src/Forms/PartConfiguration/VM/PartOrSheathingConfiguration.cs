using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// The configuration applied to the parts of a layer: a sheathing configuration or a part (paneling)
    /// configuration, with the kind of layer.
    /// </summary>
    public class PartOrSheathingConfiguration
    {
        public PartOrSheathingConfiguration()
        {
        }

        public PartOrSheathingConfiguration(SheathingConfigurationVM sheathingConfiguration, PartConfigurationVM panelingConfiguration, FrameLayerType layerType)
        {
            SheathingConfiguration = sheathingConfiguration;
            PanelingConfiguration = panelingConfiguration;
            LayerType = layerType;
        }

        public SheathingConfigurationVM SheathingConfiguration { get; set; }

        public PartConfigurationVM PanelingConfiguration { get; set; }

        public FrameLayerType LayerType { get; set; }

        /// <summary>
        /// Takes the current type info of the division profiles that the configuration's layouts name.
        /// </summary>
        public void UpdateDivisionProfileType()
        {
            SheathingConfiguration?.UpdateDivisionProfileInfo();
            PanelingConfiguration?.UpdateDivisionProfileInfo();
        }
    }
}
