using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins
{
    /// <summary>
    /// Brings the intersection resolve type of a configuration saved earlier to the present shape. The tool
    /// settings keep one resolve type (ToolSettings.ElementIntersectsBboxResolveType) in the shape it was saved
    /// in, so there is nothing to move.
    /// </summary>
    public class IntersectionResolveTypeMigrator
    {
        public void Migrate(FrameConfigurationInfo configuration)
        {
        }
    }
}
