using System;
using System.Linq;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using CacheManager = GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache.CacheManager;

namespace GarveDex.Tests.Framing.Engine;

public partial class FrameLayersTests
{
    /// <summary>
    /// Frames the floor by cFrameWall, "Floor" configured with a row of noggings 3 over the joists' bottom (and
    /// <paramref name="more"/>): its members are then plates along it at y 0.075 and 5.925, joists across it at x 0.075,
    /// 2, 4, 6, 8 and 9.925 from y 0.15 to 5.85, and a nogging at y 3.15 from x 0.15 to 9.85.
    /// </summary>
    internal void FrameFloorWithNoggings(Action<FrameConfigurationInfo> more = null)
    {
        Configuration("Floor", ConfigurationType.Wood, _joist.UniqueId, c =>
        {
            c.NoggingsConfiguration.Noggings.Add(new NoggingInfo { InsertNoggings = true, Array1 = new ArrayNoggings(ArrayFromTopBottom.FromBottom) { Number = 1, Offset = 3 } });
            more?.Invoke(c);
        });
        CacheManager.Remove<WallPlusConfigRepository>();
        Run(nameof(cFrameWall));
    }
}
