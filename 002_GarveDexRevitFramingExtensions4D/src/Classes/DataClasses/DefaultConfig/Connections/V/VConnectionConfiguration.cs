using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.V
{
    /// <summary>
    /// <see cref="T.RotatableConnectionBase"/> configuration of a V connection based on host type.
    /// </summary>
    public class VConnectionConfiguration : ConnectionConfigurationByHostTypes
    {
    }
}
