/*
 * Keeps one connection configuration per group of wall types and picks the configuration that
 * applies to a connecting wall. An entry whose selected types include the wall's type wins;
 * otherwise the default entry, or else the first entry, is used.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;

public class ConnectionConfigurationByHostTypes
{
    public List<ConnectionConfigAndSelectedWallTypes> ConfigsByWallType { get; set; } = [];

    public List<RotatableConnectionBase> GetAllConfigurations()
        => [.. ConfigsByWallType.Select(x => x.Configuration)];

    /// <summary>
    /// Only the first entry whose selected types match the wall is checked. If that entry has no
    /// Configuration, the search does not go on to later matches but falls back to the default.
    /// With no entries at all, null is returned.
    /// </summary>
    public RotatableConnectionBase PickConfig(Autodesk.Revit.DB.Wall connectingWall)
    {
        if (connectingWall?.WallType is not null)
        {
            var config = ConfigsByWallType?.FirstOrDefault(x => x.Contains(connectingWall.WallType));
            if (config?.Configuration != null)
                return config.Configuration;
        }

        var def = ConfigsByWallType?.FirstOrDefault(x => x.IsDefault) ?? ConfigsByWallType?.FirstOrDefault();
        return def?.Configuration;
    }
}
