using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Tests.SortAndCope;
using Xunit;
using CacheManager = GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache.CacheManager;

namespace GarveDex.Tests.Framing.Engine;

/// <summary>
/// The frame, opening and configuration commands on the framed floors and walls of <see cref="FrameLayersTests"/>.
/// </summary>
public class FrameModifyCommandTests : IDisposable
{
    private readonly FrameLayersTests _layers = new();

    public void Dispose() => _layers.Dispose();

    private Document Doc => _layers._model.Document;

    private Selection Selection => _layers._model.UiApp.ActiveUIDocument.Selection;

    /// <summary>Runs the action on what is selected and picked now.</summary>
    private Result Run(string action)
    {
        var core = new Core { UiApp = _layers._model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core.Result;
    }

    [Fact]
    public void DeletingAFrameDeletesItsElementsAndTheFramesStoredOnItsHost()
    {
        _layers.Run(nameof(Revit.FloorPlus.Commands.Frame.cFrameAllLayers));

        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cDeleteFrame)));

        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor));
        Assert.Empty(Doc.Elements.OfType<FamilyInstance>());
    }

    [Fact]
    public void FramingAWallsProfileFramesItsFrameLayer()
    {
        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cFrameWallProfile)));

        Assert.Equal(1, Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor)).LayerInfo.MainLayer.LayerIndex);
    }

    [Fact]
    public void CopyingAFrameCopiesItOnlyToThePickedHostsLikeIt()
    {
        var type = (FloorType)Doc.GetElement(_layers._floor.GetTypeId());
        var picked = _layers.NewFloor(type, 20);
        var notPicked = _layers.NewFloor(type, 40);
        var shorter = _layers.NewFloor(type, 60, 8);
        _layers.Run(nameof(cFrameWall));
        Selection.AddPick(picked.Id, shorter.Id);

        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cCopyFrame)));

        Assert.Equal(8, Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(picked)).GetAllFrameBeams(Doc).Count);
        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(notPicked));
        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(shorter));
    }

    [Fact]
    public void AGroupsFramesAreCopiedToTheSameHostsOfItsOtherInstancesAndDeletedFromAllOfThem()
    {
        var groupType = Doc.Add(new Element());
        Floor InGroup(Floor floor, ElementId typeId)
        {
            var group = new Group();
            group.SetTypeId(typeId);
            floor.GroupId = Doc.Add(group).Id;
            return floor;
        }
        var type = (FloorType)Doc.GetElement(_layers._floor.GetTypeId());
        InGroup(_layers._floor, groupType.Id);
        var copy = InGroup(_layers.NewFloor(type, 20), groupType.Id);
        var otherGroup = InGroup(_layers.NewFloor(type, 40), Doc.Add(new Element()).Id);
        _layers.Run(nameof(cFrameWall), TaskDialogResult.Yes);

        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cCopyFrameFromGroupToGroups)));
        Assert.Equal(8, Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(copy)).GetAllFrameBeams(Doc).Count);
        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(otherGroup));

        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cDeleteFramesInGroups)));
        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor));
        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(copy));
        Assert.Empty(Doc.Elements.OfType<FamilyInstance>());
    }

    [Fact]
    public void TheCheckWindowListsTheFramedHostsWhoseFramedLayerChangedInTheirType()
    {
        _layers.Run(nameof(cFrameWall));
        Assert.Equal(Result.Succeeded, Run(nameof(cCheckWallFramings)));
        var window = System.Windows.Forms.Application.OpenForms.OfType<CheckWallFramingsForm>().Single();
        var rows = window.Controls.OfType<System.Windows.Forms.ListView>().Single().Items;
        try
        {
            Assert.Empty(rows);
            ((FloorType)Doc.GetElement(_layers._floor.GetTypeId())).SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(
                new List<CompoundStructureLayer> { new(0.1, MaterialFunctionAssignment.None, ElementId.InvalidElementId), new(0.7, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) }));

            CheckWallFramingsForm.RefreshWallframingsForm(Doc);

            Assert.Equal(_layers._floor.Id.ToString(), Assert.Single(rows.Cast<System.Windows.Forms.ListViewItem>()).Text);
        }
        finally
        {
            window.Close();
        }
    }

    [Fact]
    public void TheDefaultOptionsAreStoredAsTheToolsSettingsWithTheValuesTheUserEntered()
    {
        using (CopingModel.Answer(form => form is DefaultOptionsForm, form =>
               {
                   var rows = form.Controls.OfType<System.Windows.Forms.DataGridView>().Single().Rows.Cast<System.Windows.Forms.DataGridViewRow>();
                   rows.Single(x => ((RuleParameterExtended)x.Tag).Name == "ruleMinimalNoggingCutLength").Cells[1].Value = "304.8";
                   form.DialogResult = System.Windows.Forms.DialogResult.OK;
               }))
        {
            Assert.Equal(Result.Succeeded, Run(nameof(cWPFDefaultOptions)));
        }

        Assert.Equal(1.0, ToolSettings.GetConfig(null).MinimalNoggingCutLength!.Value, 6);
    }

    [Fact]
    public void TheCustomConnectionsCheckNamesTheConfigurationsWhoseConnectionTypeTheDocumentLacks()
    {
        void WithConnectionOf(string name, string typeUid) => FrameLayersTests.Configuration(name, ConfigurationType.Wood, typeUid, c =>
            c.DefaultWallFrame.FConnectionConfig.CustomConnection = new CustomConnectionBase
            {
                OverrideTypeUID = typeUid,
                Definition = { Items = { new CustomJoinItem { JoinItemDefinition = new JoinItemDefinition { Count = 1, Width = 0.2 } } } }
            });
        WithConnectionOf("Lacking", "missing");
        WithConnectionOf("Having", Doc.GetElement(_layers._floor.GetTypeId()).UniqueId);
        CacheManager.Remove<WallPlusConfigRepository>();

        var (result, shown) = CopingModel.Shown(() => Run(nameof(cCheckCustomConnections)));

        Assert.Equal(Result.Succeeded, result);
        Assert.Contains("Lacking: ", shown);
        Assert.DoesNotContain("Having", shown);
        Assert.DoesNotContain("Floor", shown);
    }

    /// <summary>The floor, with a window from 3 to 5 along it, framed by cFrameWall; the window picked.</summary>
    private (TotalFrame Frame, FrameOpening Opening) FramedWindowPicked()
    {
        var window = _layers.Window(_layers._floor, 3);
        _layers.FrameJoists();
        Selection.SetElementIds(new ElementId[0]);
        Selection.AddPick(window.Id);
        var frame = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor));
        return (frame, FrameOpeningUtils.FindOpening(frame, window.UniqueId));
    }

    [Fact]
    public void SavingAFramedWindowsConfigurationOffersItsConfigurationsNameAndSavesItsSettingsUnderTheNameGiven()
    {
        var (frame, opening) = FramedWindowPicked();

        // The name box is WPF, which Mono can't load: the command reaches it with the name the window was framed with.
        Assert.Contains("PresentationFramework", Assert.ThrowsAny<TypeLoadException>(() => Run(nameof(cSaveOpeningConfiguration))).Message);
        Assert.Equal("Floor", opening.InitialConfigurationName);
        Assert.Equal(Result.Succeeded, MultiHostMiscServices.SaveOpeningConfig((FrameConfigurationInfo)frame.DefaultFrameInfo, opening, "Wide"));

        var saved = FrameInfoOpeningConfig.Get(new FrameConfigurationData { ConfigurationName = "Floor" }, "Wide");
        Assert.Equal(("Wide", WallOpeningType.Window, ConfigurationType.Wood), (saved.ConfigurationName, saved.OpeningType, saved.CT));
    }

    [Fact]
    public void ModifyingAFramedWindowReachesTheOpeningWindowWithItsSettings()
    {
        FramedWindowPicked();

        // The opening window is WPF, which Mono can't load.
        Assert.Contains(nameof(MainWindow), Assert.ThrowsAny<TypeLoadException>(() => Run(nameof(cModifyMultiOpening))).Message);
    }

    [Theory]
    [InlineData(nameof(cDeleteFrame))]
    [InlineData(nameof(cCopyFrame))]
    [InlineData(nameof(cChangeToDefaultOpening))]
    [InlineData(nameof(cCopyFrameFromGroupToGroups))]
    [InlineData(nameof(cModifyMultiOpening))]
    [InlineData(nameof(cModifyCeilings))]
    public void APickOfAnElementTheCommandRefusesThenEscCancelsItWithNothingChanged(string action)
    {
        _layers.Run(nameof(cFrameWall));
        var beams = TotalFrameUtils.GetTotalFramesFromElement(_layers._floor).Single().GetAllFrameBeams(Doc).Select(x => x.Id).ToList();
        Selection.SetElementIds(new ElementId[0]);
        Selection.AddPick(Doc.Add(new Floor()).Id);

        Assert.Equal(Result.Cancelled, Run(action));

        Assert.Equal(beams, TotalFrameUtils.GetTotalFramesFromElement(_layers._floor).Single().GetAllFrameBeams(Doc).Select(x => x.Id));
    }

    private FamilySymbol NewType() => Doc.Add(new FamilySymbol { Category = Category.GetCategory(Doc, BuiltInCategory.OST_StructuralFraming) });

    [Fact]
    public void ChangingAnOpeningToDefaultLaysItsHeaderAndSillAgainByTheSettingsItTakes()
    {
        var (_, opening) = FramedWindowPicked();
        var (header, sill) = (NewType(), NewType());
        var wide = new FrameInfoOpeningConfig { OpeningType = WallOpeningType.Window, Header = { OverrideTypeUID = header.UniqueId }, Sill = { OverrideTypeUID = sill.UniqueId } };
        wide.Persist(new FrameConfigurationData("g", "Floor", ConfigurationType.Wood, BearingType.NonBearing, WallOpeningType.Window), "Wide window");
        var ranges = new OpeningConfigurationRanges();
        ranges.NonBearingWalls.Ranges.Add(new CobnfigurationFromToItem(1, 4) { ConfigurationGUID = new(wide.GUID, "Wide window") });
        ranges.Persist(WallOpeningType.Window);
        var (headerBeam, sillBeam) = (opening.HeaderFrame.ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(Doc), opening.SillFrame.ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(Doc));
        var count = Doc.Elements.OfType<FamilyInstance>().Count();

        Assert.Equal(Result.Succeeded, Run(nameof(cChangeToDefaultOpening)));

        Assert.Equal((header.Id, sill.Id), (headerBeam.GetTypeId(), sillBeam.GetTypeId()));
        Assert.Equal(count, Doc.Elements.OfType<FamilyInstance>().Count());
    }

    [Fact]
    public void TheOpeningWindowsOkGivesEveryPickedOpeningItsSettingsAndLaysItsHeaderAgain()
    {
        _layers.Window(_layers._floor, 6);
        var (frame, first) = FramedWindowPicked();
        var header = NewType();

        // the opening window (WPF) shows the first opening's settings; its OK gives them, changed, to each opening picked
        first.OpeningSettings.Header.OverrideTypeUID = header.UniqueId;
        foreach (var opening in frame.FrameOpenings.ToList())
            new OpeningSettingApplyer(Doc, frame).Apply(opening, first.OpeningSettings);

        Assert.Equal(2, Doc.Elements.OfType<FamilyInstance>().Count(x => x.GetTypeId() == header.Id));
        Assert.All(Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor)).FrameOpenings, x => Assert.Equal(header.UniqueId, x.OpeningSettings.Header.OverrideTypeUID));
    }
}
