using System.Linq;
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

        /// <summary>
        /// The name and id of the configuration (the sheathing one, else the part one).
        /// </summary>
        public Repository.Configuration.IXmlConfiguration GetConfigurationIdentity()
        {
            return (Repository.Configuration.IXmlConfiguration)SheathingConfiguration ?? PanelingConfiguration;
        }

        public bool HasConfig()
        {
            return GetConfigurationIdentity() != null;
        }

        /// <summary>
        /// The configuration holds the layouts it applies (both sides' layers of a sheathing one).
        /// </summary>
        public bool IsDimensionsValid()
        {
            var layouts = SheathingConfiguration?.SheatingLayoutSettings;
            return SheathingConfiguration != null
                ? new[] { layouts?.InnerSheathing, layouts?.OuterSheathing }.All(x => x?.FirstLayer != null && x.SecondLayer != null)
                : PanelingConfiguration?.SheatingLayoutSettings != null;
        }
    }
}
