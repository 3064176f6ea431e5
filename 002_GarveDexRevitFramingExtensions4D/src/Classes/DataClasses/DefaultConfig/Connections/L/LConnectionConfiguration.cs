using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L
{
    /// <summary>
    /// <see cref="RotatableConnectionBase"/> configuration for one <see cref="FramingJoins.JoinTypes.WallJoinType"/> based on host type.
    /// A user can set different configurations for each host type and select which to use when configuring the beams.
    /// </summary>
    public class LConnectionConfiguration : ConnectionConfigurationByHostTypes
    {
        public LConnectionConfiguration() { }
    }
}
