using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins
{
    /// <summary>
    /// Moves a configuration's frame end and T join settings into custom joins. Off: the frame ends and T joins
    /// keep their own settings (and the join windows show them), so a configuration is left as it was saved.
    /// </summary>
    public class MigrateFrameEndsAndTToCustomJoins
    {
        public static bool EnableMigrate { get; set; }

        public void Migrate(FrameConfigurationInfo configuration)
        {
        }
    }
}
