using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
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
    public void ChangingAnOpeningToDefaultKeepsItsFrameStoredWithTheOpening()
    {
        FamilyInstance window = null;
        _layers.FrameWall(null, wall => window = _layers.Insert(wall, BuiltInCategory.OST_Windows, 3));
        Selection.AddPick(window.Id);

        Assert.Equal(Result.Succeeded, Run(nameof(cChangeToDefaultOpening)));

        var frame = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement((HostObject)window.Host));
        Assert.NotNull(FrameOpeningUtils.FindOpening(frame, window.UniqueId));
        Assert.Empty(Selection.GetElementIds());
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

    [Fact]
    public void ALayerLinkedInTheHostLinkWindowIsSavedAndFramedByTheConfigurationChosenThere()
    {
        FrameLayersTests.Configuration("Joists", ConfigurationType.Wood, _layers._joist.UniqueId, c => c.DefaultVerticalStudsInfo.Spacing = 3);
        var tool = GLOBAL_STATE.FRAME_HOST_TYPE;
        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.FloorFrame;
        try
        {
            // What cWallLink's window binds (the floor type's layers, the configurations to choose from) and its Save stores.
            var links = FrameHostTypesMegaConfig.GetAllLinkInfo(Doc);
            var core = links.FindInConfig((HostObjAttributes)Doc.GetElement(_layers._floor.GetTypeId())).LayerInfo[1];
            Assert.True(core.IsInCoreBoundary);
            core.ConfigurationName = links.FramingConfigurations.Single(x => x.Name == "Joists").DisplayName;
            links.Persist();
        }
        finally
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = tool;
        }

        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cFrameWall)));

        Assert.Equal(3, Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor)).CommonWallFrameInfo.Spacing);
    }

    [Fact]
    public void ADetailOnAVerticalFaceLiesOnTheFaceOfTheStudSideOrPlateSideChosen()
    {
        _layers.Run(nameof(cFrameWall));
        var frame = TotalFrameUtils.GetTotalFramesFromElement(_layers._floor).Single();
        FamilyInstance Beam(Revit.FramingExtensions4D.Classes.DataClasses.Profile.IProfileCurve segment) => (FamilyInstance)segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(Doc);
        var joist = Beam(frame.VerticalSegmentGroups.Single().Segments[0]);
        var plate = Beam(frame.BottomLeftProfileSegmentGroup.Segments.Single());
        CopingModel.AddSection(joist, 0.15, 0.8);
        CopingModel.AddSection(plate, 0.15, 0.8);
        var screw = Doc.Add(new FamilySymbol());
        var config = new DetailOnVerticalConfig
        {
            RP = new RuleParameterExtended { ValueString = screw.UniqueId },
            DefaultStudSide = OffsetFromType.FromFrameRight,
            DefaultPlateSide = InsertLocation.Top
        };

        new AdditionalDetailsCreatorSimple(Doc, config).Create(new List<FamilyInstance> { joist, plate });

        // The floor's frame runs left to right along X and bottom to top along Y: the joist's right face, the plate's top face.
        var details = Doc.Elements.OfType<FamilyInstance>().Where(x => x.GetTypeId() == screw.Id).ToList();
        Assert.Equal(new[] { joist, plate }, details.Select(x => x.Host));
        XYZ Normal(FamilyInstance detail) => ((PlanarFace)detail.Host.GetGeometryObjectFromReference(detail.HostFace)).FaceNormal;
        Assert.True(Normal(details[0]).IsAlmostEqualTo(XYZ.BasisX) && Normal(details[1]).IsAlmostEqualTo(XYZ.BasisY));
        var start = ((LocationCurve)joist.Location).Curve.GetEndPoint(0);
        Assert.True(((LocationPoint)details[0].Location).Point.IsAlmostEqualTo(start + XYZ.BasisX * 0.075));
        Assert.Equal(0.15, ((LocationPoint)details[1].Location).Point.Y, 6);
        Assert.Equal(details.Select(x => x.UniqueId), TotalFrameUtils.GetTotalFramesFromElement(_layers._floor).Single().AdditionalElementsManager.AdditionalDetails);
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
}
