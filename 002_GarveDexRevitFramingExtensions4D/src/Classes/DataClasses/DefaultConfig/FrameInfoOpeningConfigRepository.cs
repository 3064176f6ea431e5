/*
 * Loads opening configurations from an XML path, caching one repository per path and opening type.
 * The two shorter GeRepository overloads pass the current material type, the global beam cache and
 * an Undefined opening type to the full one. When loading finishes, OnLoaded narrows the list to
 * the repository's opening type. If a material type is set, it also migrates each configuration's
 * older settings into custom joins and marks the configuration valid or invalid.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Repository.Common;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

public class FrameInfoOpeningConfigRepository<T> :
  XmlConfigurationRepositoryBase<T> where T :
  FrameInfoOpeningConfig
{
  private readonly CustomConnectionBase _studBlock;
  public StructuralMaterialType CurrentMaterialType;
  public WallOpeningType CurrentOpeningType = WallOpeningType.Undefined;
  /// <summary>
  /// The constructor overwrites this with the beamCache argument.
  /// </summary>
  public BeamTypesCahce beamCache = new();

  /// <summary>
  /// Private, so instances come only through GeRepository and its cache.
  /// </summary>
  private FrameInfoOpeningConfigRepository(string path,
    CustomConnectionBase studBlock, StructuralMaterialType materialType,
    BeamTypesCahce beamCache, WallOpeningType openingType) : base(path)
  {
    _studBlock = studBlock;
    CurrentMaterialType = materialType;
    this.beamCache = beamCache;
    CurrentOpeningType = openingType;
  }

  public static FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>
    GeRepository(string path, TotalFrame frame)
  {
    // A null frame gives a null stud block, which OnLoaded hands to the cripple migration.
    var block = frame != null ? ElementBlockUtils.GetStudBlock(frame) : null;
    return GeRepository(path, block,
      GLOBAL_STATE.GetCurrentStructuralMaterialType(),
      GLOBAL_SETTINGS.GlobalBeamsCache, WallOpeningType.Undefined);
  }

  public static FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>
    GeRepository(string path, CustomConnectionBase studBlock)
  {
    return GeRepository(path, studBlock,
      GLOBAL_STATE.GetCurrentStructuralMaterialType(),
      GLOBAL_SETTINGS.GlobalBeamsCache, WallOpeningType.Undefined);
  }

  public static FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>
    GeRepository(string path, CustomConnectionBase studBlock,
    StructuralMaterialType materialType, BeamTypesCahce beamCache,
    WallOpeningType openingType, bool refreshCache = false)
  {
    // The key is the path followed by the opening type name, so "cfg" with Window gives
    // "cfgWindow". Material type, stud block and beam cache are not part of the key, so a cached
    // repository keeps the values it was first built with.
    var key = path + openingType;
    // Dropping the entry makes Get below build a new repository.
    if (refreshCache) CacheManager.Remove(key);

    return CacheManager.Get(key,
      () => new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(path,
        studBlock,
        materialType, beamCache, openingType));
  }

  protected override void OnLoaded(
    IEnumerable<DeserializedObjectFromFile<T>> configurations)
  {
    try
    {
      // Undefined keeps all configurations; any other type keeps only those whose OpeningType
      // matches.
      if (CurrentOpeningType != WallOpeningType.Undefined)
        SetConfigurations(Configurations
          .Where(x => x.Item.OpeningType == CurrentOpeningType).ToList());
    }
    catch
    {
      // ignored
    }

    try
    {
      // With an Undefined material type nothing is migrated or validated, so IsValid keeps its
      // prior value.
      foreach (var c in Configurations)
        if (CurrentMaterialType != StructuralMaterialType.Undefined)
        {
          try
          {
            // A failure at any step skips the remaining steps for this configuration only.
            MigrateTopBottomCripplesToCustomJoins.Migrate(c.Item, _studBlock);
            c.Item.OnOpeningConfigurationDeserialized();
            // Validity uses the material type and beam cache captured at construction, plus the
            // configuration's full path under this repository's directory.
            c.Item.IsValid = c.Item.IsAllOpeningTypesValid(
              CurrentMaterialType, beamCache,
              c.Item.GetFullPath(PathToDirectory, ""));
            MigrateOldOpeningHeadersSillsToCustomJoins.Migrate(c.Item);
          }
          catch
          {
            // ignored
          }
        }
    }
    catch
    {
      // ignored
    }
  }
}
