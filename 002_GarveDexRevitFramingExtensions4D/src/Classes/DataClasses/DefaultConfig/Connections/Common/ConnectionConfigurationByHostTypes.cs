using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;

public class ConnectionConfigurationByHostTypes
{
    public List<ConnectionConfigAndSelectedWallTypes> ConfigsByHostTypes { get; set; } = [];
}
