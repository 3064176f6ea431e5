using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins
{
    /// <summary>
    /// Brings a configuration saved before sloped and non-sloped plates had settings of their own to the present
    /// shape. The configurations this program reads keep one plate setting a row (top, bottom, top cover, bottom
    /// pad) for both kinds, so there is nothing to move.
    /// </summary>
    public static class SeparateSlopedNonSlopedPlatesMigrate
    {
        public static void Migrate(FrameConfigurationInfo configuration)
        {
        }
    }
}
