using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins
{
    /// <summary>
    /// Brings the frame panel setting of a configuration saved earlier to the present shape. The setting is still
    /// read where it was saved (CommonFramingSettings.FramePanels chooses the T join panel splitter), so there is
    /// nothing to move.
    /// </summary>
    public class FramePanelsMigrator
    {
        public void Migrate(FrameConfigurationInfo configuration)
        {
        }
    }
}
