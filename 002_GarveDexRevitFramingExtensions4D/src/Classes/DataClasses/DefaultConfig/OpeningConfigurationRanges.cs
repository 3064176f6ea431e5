using System.IO;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

public class OpeningConfigurationRanges : BindableBase
{
  private ConfigurationRanges bearingWalls = new( true);
  private ConfigurationRanges nonBearingWalls = new( true);
  public ConfigurationRanges BearingWalls
  {
    get => bearingWalls;
    set => SetProperty(ref bearingWalls, value);
  }
  
  public ConfigurationRanges NonBearingWalls
  {
    get => nonBearingWalls;
    set => SetProperty(ref nonBearingWalls, value);
  }
  /// <summary>The ranges of the walls of a bearing type.</summary>
  public ConfigurationRanges GetRanges(BearingType bearingType) => bearingType == BearingType.Bearing ? BearingWalls : NonBearingWalls;

  /// <summary>The file of the door or window ranges, beside the framing configurations.</summary>
  public static string GetPath(WallOpeningType openingType)
    => Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations(), "Opening Configuration Ranges", openingType + ".xml");

  /// <summary>The saved ranges of doors or windows; where none are saved, one range of 0 to 2 for each bearing type.</summary>
  public static OpeningConfigurationRanges Get(WallOpeningType openingType)
    => ApplicationData.DeserializeXmlFromPath(typeof(OpeningConfigurationRanges), GetPath(openingType)) as OpeningConfigurationRanges
       ?? new OpeningConfigurationRanges();

  public bool Persist(WallOpeningType openingType)
  {
    try
    {
      Directory.CreateDirectory(Path.GetDirectoryName(GetPath(openingType)));
      ApplicationData.SerializeXmlWithPath(this, GetPath(openingType));
      return true;
    }
    catch
    {
      return false;
    }
  }

  /// <summary>
  /// The opening configuration, among those of the framing configuration that <paramref name="confData"/> names, that
  /// the range of its bearing type holding <paramref name="size"/> names; null where no range holds the size or the
  /// range names none of them (None).
  /// </summary>
  public FrameInfoOpeningConfig FindConfiguration(FrameConfigurationData confData, double size)
  {
    var guid = GetRanges(confData.BearingTypeOf).Ranges.FirstOrDefault(x => x.Contains(size))?.ConfigurationGUID?.GUID;
    return guid == null ? null : CobnfigurationFromToItem.GetAllDimensioningConfigsFull(confData, GLOBAL_STATE.GetCurrentStructuralMaterialType(),
      GLOBAL_SETTINGS.GlobalBeamsCache, null, false).FirstOrDefault(x => x.GUID == guid);
  }
}
