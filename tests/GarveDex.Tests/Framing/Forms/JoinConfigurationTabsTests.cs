/*
 * Checks the join configuration tabs. It covers adding and removing per wall type tabs for L and T
 * joins, and how a wall type ticked on one tab is withheld from the others and picked for walls of
 * that type. It also covers the tabs built for the two ends of a modified frame. Each wall type
 * test first clears the cached wall types repository, so the types come from its own document.
 * Tabs and models share configuration objects, so the test reads a tab's edit straight from the
 * model.
 */
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Prism.Events;
using Xunit;

namespace GarveDex.Tests.Framing.Forms;

public class JoinConfigurationTabsTests
{
    [Fact]
    public void AnAddedLJoinTabCopiesTheSelectedOneAndAWallTypeTickedThereIsChosenForItAndOfferedNowhereElse()
    {
        // Dropping the cached repository makes the tabs list this document's wall types, not ones
        // left by an earlier test.
        CacheManager.Remove<WallTypesRepository>();
        var doc = new Document();
        var brick = doc.Add(new WallType { Name = "Brick 300", FamilyName = "Basic Wall", UniqueId = "brick" });
        doc.Add(new WallType { Name = "Stud 150", FamilyName = "Basic Wall", UniqueId = "stud" });
        var brickWall = doc.Add(new Wall());
        brickWall.SetTypeId(brick.Id);
        var dfi = new DefaultFrameInfo();
        var model = dfi.DefaultWallFrame.LConnectionConfigurations.LOuter;
        // The default tab's offset, set so the copy can be checked.
        model.ConfigsByWallType[0].Configuration.FrameHostEndOffset = 0.5;
        var tabs = new LJoinsVmManagerWithWallTypes(dfi, model, new TypesFilter(), false, new EventAggregator(), new BeamTypesCahce(), doc, WallJoinType.L);

        tabs.AddClicked(0);
        // Each click adds a tab copied from tab 0, giving three tabs.
        tabs.AddClicked(0);
        // Ticking brick on tab 1 assigns walls of that type to tab 1's configuration.
        tabs.ConfigsByWallType[1].SelectedTypes.Items.Single(x => x.Item.Guid == "brick").IsSelected = true;

        var added = model.ConfigsByWallType[1];
        Assert.Equal(3, tabs.ViewModels.Count);
        Assert.False(added.IsDefault);
        // The copy is a new configuration object that carries the default's 0.5 offset.
        Assert.NotSame(model.ConfigsByWallType[0].Configuration, added.Configuration);
        Assert.Equal(0.5, added.Configuration.FrameHostEndOffset);
        Assert.Same(added.Configuration, model.PickConfig(brickWall));
        // Brick, taken by tab 1, can't be ticked on tab 2, while stud still can.
        Assert.False(tabs.ConfigsByWallType[2].SelectedTypes.Items.Single(x => x.Item.Guid == "brick").IsAllowedForSelection);
        Assert.True(tabs.ConfigsByWallType[2].SelectedTypes.Items.Single(x => x.Item.Guid == "stud").IsAllowedForSelection);

        tabs.RemoveClicked(0);
        // Of the two removals only one takes effect: three tabs become two and the default stays
        // first.
        tabs.RemoveClicked(1);

        Assert.Equal(2, model.ConfigsByWallType.Count);
        Assert.True(model.ConfigsByWallType[0].IsDefault);
        Assert.Equal(2, tabs.ViewModels.Count);
    }

    [Fact]
    public void ATJoinTabAddedForAWallTypeGivesThatTypesTJoinsItsOwnConfigurationAndTheDefaultTabStays()
    {
        CacheManager.Remove<WallTypesRepository>();
        var doc = new Document();
        var brick = doc.Add(new WallType { Name = "Brick 300", FamilyName = "Basic Wall", UniqueId = "brick" });
        var brickWall = doc.Add(new Wall());
        brickWall.SetTypeId(brick.Id);
        var dfi = new DefaultFrameInfo();
        var model = dfi.DefaultWallFrame.TConnectionConfiguration;
        var tabs = new TJoinsVmManager(dfi, model, new TypesFilter(), false, new EventAggregator(), new BeamTypesCahce(), doc);

        tabs.AddClicked(0);
        tabs.ConfigsByWallType[1].SelectedTypes.Items.Single(x => x.Item.Guid == "brick").IsSelected = true;
        // Removing the default tab leaves both tabs in place.
        tabs.RemoveClicked(0);

        Assert.Equal(2, tabs.ViewModels.Count);
        Assert.NotSame(model.ConfigsByWallType[0].TConfiguration, model.ConfigsByWallType[1].TConfiguration);
        Assert.Same(model.ConfigsByWallType[1].TConfiguration, model.PickTConfig(brickWall));
        // The default tab can no longer offer brick once tab 1 holds it.
        Assert.False(tabs.ConfigsByWallType[0].SelectedTypes.Items.Single(x => x.Item.Guid == "brick").IsAllowedForSelection);
    }

    [Fact]
    public void AWallTypeTickedOnARemovedJoinTabCanBeTickedOnTheOtherTabsAgain()
    {
        CacheManager.Remove<WallTypesRepository>();
        var doc = new Document();
        doc.Add(new WallType { Name = "Brick 300", FamilyName = "Basic Wall", UniqueId = "brick" });
        var dfi = new DefaultFrameInfo();
        var lTabs = new LJoinsVmManagerWithWallTypes(dfi, dfi.DefaultWallFrame.LConnectionConfigurations.LOuter, new TypesFilter(), false, new EventAggregator(), new BeamTypesCahce(), doc, WallJoinType.L);
        // The L and T managers work on the same frame info.
        var tTabs = new TJoinsVmManager(dfi, dfi.DefaultWallFrame.TConnectionConfiguration, new TypesFilter(), false, new EventAggregator(), new BeamTypesCahce(), doc);
        lTabs.AddClicked(0);
        lTabs.AddClicked(0);
        tTabs.AddClicked(0);
        lTabs.ConfigsByWallType[1].SelectedTypes.Items.Single(x => x.Item.Guid == "brick").IsSelected = true;
        tTabs.ConfigsByWallType[1].SelectedTypes.Items.Single(x => x.Item.Guid == "brick").IsSelected = true;

        lTabs.RemoveClicked(1);
        // Removing the tab that held brick frees it again on every remaining tab of both managers.
        tTabs.RemoveClicked(1);

        Assert.All(lTabs.ConfigsByWallType.Select(x => x.SelectedTypes).Concat(tTabs.ConfigsByWallType.Select(x => x.SelectedTypes)),
            x => Assert.True(x.Items.Single(y => y.Item.Guid == "brick").IsAllowedForSelection));
    }

    [Fact]
    public void AModifiedFramesEndsGetTheTabsOfTheirJoinTypesAndTakeTheirEditsBack()
    {
        var doc = new Document { DisplayUnitSystem = DisplayUnit.IMPERIAL };
        var left = new EndFrameSegment { JoinType = WallJoinType.L, ConnectionConfig = new RotatableConnectionBase() };
        var right = new EndFrameSegment { JoinType = WallJoinType.F, ConnectionConfig = new RotatableConnectionBase() };
        var frame = new TotalFrame { CommonWallFrameInfo = new CommonWallFrameInfo(), DefaultFrameInfo = new DefaultFrameInfo() };

        var ends = new BothEndModifyVmManager(left, right, frame, doc, new BeamTypesCahce(), new EventAggregator());
        // Each tab's kind follows its end's join type: L gives an LJoinInfoVm and F gives an
        // FJoinInfoWPF.
        var tabs = ends.GetTabs();
        Assert.IsType<LJoinInfoVm>(tabs[0]);
        Assert.IsType<FJoinInfoWPF>(tabs[1]);
        ((LJoinInfoVm)tabs[0]).RuleParameters.FindParameter("FrameHostEndOffset").ValueString = "6";
        // In an imperial display 6 is read as six inches and stored as 0.5 foot on the left end's
        // own connection config.
        ends.UpdateFromRuleParameters();

        Assert.Equal(0.5, left.ConnectionConfig.FrameHostEndOffset, 6);
    }

    [Fact]
    public void AnLJoinTabShowsTheBlockOnlyForACustomJoinAndWritesItsEndTypeAndOffsetBack()
    {
        var doc = new Document { DisplayUnitSystem = DisplayUnit.IMPERIAL };
        var config = new RotatableConnectionBase();
        var tab = new LJoinInfoVm(config, WallJoinType.L, new TypesFilter(), false, new EventAggregator());
        tab.CreateRuleParameters(new DefaultFrameInfo(), doc, new BeamTypesCahce(), default);
        var endType = tab.RuleParameters.FindParameter("ruleLeftWallEndType");
        var block = tab.RuleParameters.FindParameter("customJoinRuleParameter");
        // The block row starts visible for the default end type.
        Assert.True(block.IsVisible);

        endType.ValueString = nameof(FrameEndType._0Y2X);
        tab.RuleParameters.FindParameter("FrameHostEndOffset").ValueString = "6";
        // Choosing _0Y2X hides the block and writes that end type to ConnectionJoinType.
        tab.UpdateFromRuleParameters();

        Assert.False(block.IsVisible);
        Assert.Equal(FrameEndType._0Y2X, config.ConnectionJoinType);
        Assert.Equal(0.5, config.FrameHostEndOffset, 6);
        // The block row edits the config's own CustomConnection object.
        Assert.Same(config.CustomConnection, block.ValueObject);
    }
}
