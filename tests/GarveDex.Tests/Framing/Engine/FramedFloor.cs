using System;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using Xunit;
using CacheManager = GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache.CacheManager;

namespace GarveDex.Tests.Framing.Engine;

/// <summary>The floor of <see cref="FrameLayersTests"/> framed by cFrameWall, as a user frames it.</summary>
static class FramedFloor
{
    /// <summary>
    /// Frames the floor (or another of its type) by cFrameWall with its configuration "Floor" set up further first; its
    /// joists, ordered along X: the end joists at 0.075 and 9.925 and the others at 2, 4, 6 and 8 from the floor's start,
    /// each from y 0.15 to 5.85 at z 0.4, between its rim plates at y 0.075 and 5.925, in the 0.8 deep frame layer whose
    /// exterior faces up.
    /// </summary>
    internal static FamilyInstance[] FrameJoists(this FrameLayersTests layers, Action<FrameConfigurationInfo> configure = null, Floor floor = null)
    {
        floor ??= layers._floor;
        FrameLayersTests.Configuration("Floor", ConfigurationType.Wood, layers._joist.UniqueId, configure);
        CacheManager.Remove<WallPlusConfigRepository>();
        layers._model.Select(floor);
        new Core { UiApp = layers._model.UiApp, Action = nameof(cFrameWall), TransactionName = nameof(cFrameWall) }.StartProtected();
        var doc = layers._model.Document;
        return Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(floor)).GetVerticalSegmentsSortedFromStart(doc)
            .SelectMany(x => x.GetAllBeams(doc)).Cast<FamilyInstance>().OrderBy(x => ((LocationCurve)x.Location).Curve.GetEndPoint(0).X).ToArray();
    }
}
