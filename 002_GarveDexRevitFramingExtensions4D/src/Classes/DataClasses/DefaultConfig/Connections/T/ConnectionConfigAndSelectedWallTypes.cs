/*
 * Persisted data for one per-wall-type connection entry. The base class holds the name, the
 * default flag and the selected wall types, and the derived class adds the rotatable
 * configuration. FTConnectionConfiguration is the by-host-types container with nothing added.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;

public class ConnectionConfigAndSelectedWallTypes : ConnectionConfigAndSelectedWallTypesBase
{
    public RotatableConnectionBase Configuration;
    public ConnectionConfigAndSelectedWallTypes() : base()
    {

    }
}

public class ConnectionConfigAndSelectedWallTypesBase
{
    public string Name;
    public bool IsDefault;
    public WallTypeSelectedItems SelectedTypes = new();

    public ConnectionConfigAndSelectedWallTypesBase()
    {
    }

    /// <summary>
    /// Matches on the type's UniqueId, family name and type name. If any of the three is null, the
    /// delegated Contains returns false.
    /// </summary>
    public bool Contains(HostObjAttributes wallType) 
        => SelectedTypes.Contains(wallType.UniqueId, wallType.FamilyName, wallType.Name);
}

public class FTConnectionConfiguration : ConnectionConfigurationByHostTypes
{
    public FTConnectionConfiguration() : base()
    {
    }
}
