/*
 * Checks the door and window configurations by width range. A new range follows the last one and
 * offers only the framing configuration's openings of the matching type. Ranges are saved and read
 * back per opening type and stay end to end when one is removed or edited. A command resets a
 * picked window to the configuration of the range that holds its width. Each test works on the
 * framed model of FrameLayersTests, which this class owns and disposes.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Tests.Framing.Engine;
using Xunit;

namespace GarveDex.Tests.Framing.Data;

/// <summary>
/// The door and window configurations by size range (cDefaultDoorConfig, cDefaultWindowConfig): saved beside the
/// framing configurations, and the opening configuration that a door or window takes by its width.
/// </summary>
public class OpeningConfigurationRangesTests : IDisposable
{
    private readonly FrameLayersTests _layers = new();

    public void Dispose() => _layers.Dispose();

    /// <summary>
    /// Builds a wood opening configuration of the given type and persists it under the named
    /// framing configuration as non-bearing, returning it so tests can compare its GUID.
    /// </summary>
    private static FrameInfoOpeningConfig OpeningConfig(string framingConfiguration, string name, WallOpeningType type)
    {
        var config = new FrameInfoOpeningConfig { OpeningType = type };
        config.Persist(new FrameConfigurationData("g", framingConfiguration, ConfigurationType.Wood, BearingType.NonBearing, type), name);
        return config;
    }

    [Fact]
    public void ANewRangeFollowsTheLastOffersTheFramingConfigurationsOpeningsOfItsTypeAndIsSavedAndReadBack()
    {
        var wide = OpeningConfig("Floor", "Wide door", WallOpeningType.Door);
        OpeningConfig("Floor", "Window", WallOpeningType.Window);
        var ranges = OpeningConfigurationRanges.Get(WallOpeningType.Door);
        var bearing = ranges.GetRanges(BearingType.Bearing);
        bearing.OpeningType = WallOpeningType.Door;
        // The door configuration was saved as non-bearing, yet it is offered below to this bearing
        // range, so the offer does not filter by bearing type.
        bearing.ConfData = new FrameConfigurationData("g", "Floor", ConfigurationType.Wood, BearingType.Bearing, WallOpeningType.Door);

        bearing.AddNewItem(new object[] { null, nameof(BearingType.Bearing) });

        var added = bearing.Ranges.Last();
        // The existing range ends at 2, so the new one starts there and runs to 4.
        Assert.Equal((2.0, 4.0), (added.From, added.To));
        // Only the "-1" entry and the door configuration of "Floor" are offered; the window
        // configuration saved under the same framing configuration is left out by its type.
        // Ordinal sorting fixes the order for comparison.
        Assert.Equal(new[] { "-1", wide.GUID }, added.AllTemplates.Select(x => x.GUID).OrderBy(x => x, StringComparer.Ordinal));
        added.ConfigurationGUID = added.AllTemplates.Single(x => x.GUID == wide.GUID);
        Assert.True(ranges.Persist(WallOpeningType.Door));

        var read = OpeningConfigurationRanges.Get(WallOpeningType.Door);
        Assert.Equal(new[] { (0.0, 2.0, "-1"), (2.0, 4.0, wide.GUID) },
            read.BearingWalls.Ranges.Select(x => (x.From, x.To, x.ConfigurationGUID.GUID)));
        // Only the bearing door ranges changed; the non-bearing door ranges and the window ranges
        // read back with their single range from 0 to 2.
        Assert.Equal(new[] { (0.0, 2.0) }, read.NonBearingWalls.Ranges.Select(x => (x.From, x.To)));
        Assert.Equal(new[] { (0.0, 2.0) }, OpeningConfigurationRanges.Get(WallOpeningType.Window).BearingWalls.Ranges.Select(x => (x.From, x.To)));
    }

    [Fact]
    public void RemovingARangeAndMovingAnEndKeepTheRangesEndToEnd()
    {
        var ranges = new ConfigurationRanges
        {
            Ranges = new(new[] { new CobnfigurationFromToItem(0, 2), new CobnfigurationFromToItem(2, 5) { IsSelected = true }, new CobnfigurationFromToItem(5, 8) })
        };

        // Removing the selected middle range 2–5 hands its span to the next range, which becomes
        // 2–8, so no gap is left.
        ranges.RemoveItem();
        Assert.Equal(new[] { (0.0, 2.0), (2.0, 8.0) }, ranges.Ranges.Select(x => (x.From, x.To)));

        // Moving the first range's end to 9 passes the whole 2–8 range, which is dropped, leaving
        // one range from 0 to 9.
        ranges.Ranges[0].To = 9;
        Assert.Equal(new[] { (0.0, 9.0) }, ranges.Ranges.Select(x => (x.From, x.To)));
    }

    [Fact]
    public void AWindowChangedToDefaultTakesTheConfigurationOfTheRangeHoldingItsWidth()
    {
        FamilyInstance window = null;
        // The window is inserted into the framed wall with width 3, which lies inside the 2–4
        // range saved below.
        _layers.FrameWall(null, wall => window = _layers.Insert(wall, BuiltInCategory.OST_Windows, 3));
        var wide = OpeningConfig("Wall", "Wide window", WallOpeningType.Window);
        OpeningConfig("Wall", "Narrow window", WallOpeningType.Window);
        var ranges = new OpeningConfigurationRanges();
        // The range goes on the non-bearing list, the list this window resolves against.
        ranges.NonBearingWalls.Ranges.Add(new CobnfigurationFromToItem(2, 4) { ConfigurationGUID = new(wide.GUID, "Wide window") });
        ranges.Persist(WallOpeningType.Window);
        _layers._model.UiApp.ActiveUIDocument.Selection.AddPick(window.Id);

        var core = new Core { UiApp = _layers._model.UiApp, Action = nameof(cChangeToDefaultOpening), TransactionName = "" };
        core.StartProtected();

        Assert.Equal(Result.Succeeded, core.Result);
        var opening = FrameOpeningUtils.FindOpening(Assert.Single(TotalFrameUtils.GetTotalFramesFromElement((HostObject)window.Host)), window.UniqueId);
        // The opening on the stored frame now carries the wide window's GUID and name; the narrow
        // configuration, also saved, is not chosen.
        Assert.Equal((wide.GUID, "Wide window"), (opening.OpeningSettings.GUID, opening.InitialConfigurationName));
    }
}
