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
}
