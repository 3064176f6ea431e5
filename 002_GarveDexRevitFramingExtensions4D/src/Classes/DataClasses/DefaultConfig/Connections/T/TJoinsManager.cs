/*
 * Holds the T-join counterpart of the per-wall-type configuration and the matching of wall types
 * against stored selections. WallTypesRepository supplies the document's wall types, sorted by
 * family and type name and obtained through the global cache. These are the types that selection
 * tabs offer.
 */
using Ac.Revit.Framing4D.UI.ViewModels;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using GarveDex.Wpf.Extensions.Model;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;

public class TConnectionConfigAndSelectedWallTypes : ConnectionConfigAndSelectedWallTypesBase
{
    public RotatableConnectionBase TConfiguration;
}

/// <summary>
/// The T joins of a frame (stored with the frame under the layer's TJoinsManger key).
/// </summary>
public class TJoinsManager
{
    public List<TJoinInfo> TJoins { get; set; } = [];
}

public class WallTypeSelectedItems
{
    public List<HostObjAttributesInfoExtended> SelectedItems = [];

    public WallTypeSelectedItems()
    {
    }

    /// <summary>
    /// Both overloads return false when the list or any key is null. Otherwise an item matches when
    /// IsEqual accepts the Guid, family name and type name together.
    /// </summary>
    public bool Contains(HostObjAttributesInfoExtended item) 
        => SelectedItems is not null && item is not null 
        && SelectedItems.Any(x => x.IsEqual(item.Guid, item.FamilyName, item.TypeName));
    public bool Contains(string guid, string familyName, string typeName) 
        => SelectedItems is not null 
        && guid is not null 
        && familyName is not null 
        && typeName is not null
        && SelectedItems.Any(x => x.IsEqual(guid, familyName, typeName));
}

public class TConnectionConfiguration
{
    public List<TConnectionConfigAndSelectedWallTypes> ConfigsByWallType { get; set; } = [];

    /// <summary>
    /// Entries without a TConfiguration add null to the result.
    /// </summary>
    public List<RotatableConnectionBase> GetAllTConfigurationConfigs() 
        => new([.. ConfigsByWallType.Select(x => x.TConfiguration)]);

    /// <summary>
    /// Uses the same rule as PickConfig: only the first matching entry is checked, then the
    /// default, then the first entry, and null when there are none.
    /// </summary>
    public RotatableConnectionBase PickTConfig(Autodesk.Revit.DB.Wall connectingWall)
    {
        if (connectingWall?.WallType is not null)
        {
            var config = ConfigsByWallType
                ?.FirstOrDefault(x => x.Contains(connectingWall.WallType));
            if (config?.TConfiguration!=null)
            {
                return config.TConfiguration;
            }
        }

        var def = ConfigsByWallType?.FirstOrDefault(x => x.IsDefault) ?? ConfigsByWallType?.FirstOrDefault();

        if (def == null)
        {
            return null;
        }

        return def.TConfiguration;
    }
}

public class WallTypesRepository : Repository.Repositories.Interfaces.IGetRepositoryWithMaybe<HostObjAttributesInfoExtended>,
    Repository.Repositories.Interfaces.IGetRepositoryWithId<HostObjAttributesInfoExtended>
{
    private readonly List<HostObjAttributesInfoExtended> _items;

    public WallTypesRepository(List<HostObjAttributesInfoExtended> items)
    {
        _items = items ?? ([]);
    }

    /// <summary>
    /// Compares Guid by string equality. The result of FirstOrDefault, which is null when nothing
    /// matches, is passed as it is to Maybe.Some.
    /// </summary>
    public CollectionExtensions.Maybe<HostObjAttributesInfoExtended> Get(string id)
    {
        return CollectionExtensions.Maybe<HostObjAttributesInfoExtended>.Some(_items.FirstOrDefault(x=>x.Guid == id));
    }

    /// <summary>
    /// Returns the internal list itself, so callers share it with the repository.
    /// </summary>
    public List<HostObjAttributesInfoExtended> Get()
    {
        return _items;
    }

    public static WallTypesRepository Get(Document doc)
    {
        return Cache.GlobalCache.CacheManager.Get(() => { return Create(doc); });
    }

    /// <summary>
    /// Wraps every WallType element type of the document and orders the result by
    /// FamilyAndTypeName.
    /// </summary>
    private static WallTypesRepository Create(Document doc)
    {
        var items = ElementUtils
            .CollectorUtils
            .GetElementTypesOfClass(doc, typeof(Autodesk.Revit.DB.WallType))
            .Select(x => new HostObjAttributesInfoExtended(x as Autodesk.Revit.DB.WallType, false))
            .OrderBy(x=>x.FamilyAndTypeName)
            .ToList();

        return new WallTypesRepository(items);
    }
}
