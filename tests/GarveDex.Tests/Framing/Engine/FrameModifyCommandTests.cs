/*
 * Exercises the commands that change, copy, delete, check and save frames on the framed floor set
 * up by an embedded FrameLayersTests instance, which this class disposes. Commands run through
 * Core either by FrameLayersTests.Run, which selects the floor and queues dialog answers, or by
 * the local Run, which acts on whatever is selected and picked. Where a command opens a WPF
 * window, a test either checks the TypeLoadException naming that window, or calls the services
 * that the window's OK or Apply calls. Those calls go through RunOk, which queues the work on the
 * framing task executor and raises the external event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.Common.Excecutors.AppDomainBasedStatic;
using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FloorPlus.FramingAssemblies;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.Search;
using GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.StartUp;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using Xunit;
using CacheManager = GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache.CacheManager;

namespace GarveDex.Tests.Framing.Engine;

/// <summary>
/// The frame, opening and configuration commands on the framed floors and walls of <see cref="FrameLayersTests"/>.
/// </summary>
public class FrameModifyCommandTests : IDisposable
{
    /// <summary>
    /// Owns the model, the temp folder and the configurations; xUnit makes a new instance of this
    /// class for each test, so each test starts from a fresh floor.
    /// </summary>
    private readonly FrameLayersTests _layers = new();

    public void Dispose() => _layers.Dispose();

    private Document Doc => _layers._model.Document;

    private Selection Selection => _layers._model.UiApp.ActiveUIDocument.Selection;

    /// <summary>Runs the action on what is selected and picked now.</summary>
    private Result Run(string action)
    {
        // Unlike FrameLayersTests.Run, this neither selects the floor nor queues dialog answers.
        var core = new Core { UiApp = _layers._model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core.Result;
    }

    [Fact]
    public void DeletingAFrameDeletesItsElementsAndTheFramesStoredOnItsHost()
    {
        // Frames both layers, so the delete has two frames to clear.
        _layers.Run(nameof(Revit.FloorPlus.Commands.Frame.cFrameAllLayers));

        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cDeleteFrame)));

        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor));
        // No family instance remains, so the members of both layers were deleted.
        Assert.Empty(Doc.Elements.OfType<FamilyInstance>());
    }

    [Fact]
    public void FramingAWallsProfileFramesItsFrameLayer()
    {
        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cFrameWallProfile)));

        // The profile command frames layer 1, the Frame layer, and leaves the nailer layer alone.
        Assert.Equal(1, Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor)).LayerInfo.MainLayer.LayerIndex);
    }

    [Fact]
    public void CopyingAFrameCopiesItOnlyToThePickedHostsLikeIt()
    {
        var type = (FloorType)Doc.GetElement(_layers._floor.GetTypeId());
        var picked = _layers.NewFloor(type, 20);
        var notPicked = _layers.NewFloor(type, 40);
        // Same-type floors at 20 and 40, and one at 60 only 8 long; only the floors at 20 and 60
        // are picked.
        var shorter = _layers.NewFloor(type, 60, 8);
        _layers.Run(nameof(cFrameWall));
        Selection.AddPick(picked.Id, shorter.Id);

        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cCopyFrame)));

        // The picked floor of the same size gets the full 8 members; the picked shorter one and
        // the unpicked one get none.
        Assert.Equal(8, Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(picked)).GetAllFrameBeams(Doc).Count);
        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(notPicked));
        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(shorter));
    }

    /// <summary>
    /// The floor framed by cFrameWall, nothing selected: joists at 2, 4, 6 and 8 and end joists at 0.075 and 9.925, all
    /// from y 0.15 to 5.85, between the rims along y 0.075 and 5.925.
    /// </summary>
    private TotalFrame FramedFloor()
    {
        // Select() with no elements then clears the selection that Run left on the floor.
        _layers.Run(nameof(cFrameWall));
        _layers._model.Select();
        return Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor));
    }

    /// <summary>
    /// The single member of the inner joist at index, in the order 2, 4, 6, 8, so index 1 is the
    /// joist at 4.
    /// </summary>
    private FamilyInstance Joist(TotalFrame frame, int index) => frame.VerticalSegmentGroups.Single().Segments[index].GetAllBeams(Doc).Single();

    /// <summary>
    /// Index 0 is the end joist at 0.075, index 1 the one at 9.925.
    /// </summary>
    private FamilyInstance EndJoist(TotalFrame frame, int index) => frame.SideSegments[index].GetAllBeams(Doc).Single();

    private FamilyInstance Rim(ProfileSegment segment) => segment.ProfileCurve.GetAllBeams(Doc, true).Single();

    [Fact]
    public void TheSupportStudCommandRefusesARimAndTakesAJoistBesideWhichItsSupportIsLaid()
    {
        var frame = FramedFloor();
        var count = Doc.Elements.OfType<FamilyInstance>().Count();
        // A pick on the bottom rim at its line y 0.075; the command refuses it with Cancelled and
        // places nothing.
        Selection.AddPick(new XYZ(3, 0.075, 0.4), Rim(frame.BottomLeftProfileSegmentGroup.Segments.Single()).Id);
        Assert.Equal(Result.Cancelled, Run(nameof(cAddAditionalSupportStud)));
        Assert.Equal(count, Doc.Elements.OfType<FamilyInstance>().Count());

        // The joist is taken and its settings window opened: a WPF window, which Mono can't load.
        Selection.AddPick(new XYZ(4.1, 3, 0.4), Joist(frame, 1).Id);
        Assert.Contains("MainWindow", Assert.IsType<TypeLoadException>(Record.Exception(() => Run(nameof(cAddAditionalSupportStud)))).Message);

        // What the window's OK lays: the support, of the joist's type 0.15 wide, against the joist's face on the side picked.
        Doc.GetElement(Joist(frame, 1).GetTypeId()).AddParameter(new Parameter(new InternalDefinition("b"), StorageType.Double, 0.15));
        // Made reports whether the call changed the model; the pick point at x 4.1 lies on the +x
        // side of the joist at 4.
        Assert.True(ModelChange.Made(Doc, () => AdditionalElementsService.AddVerticalElement(frame.FramingHost, frame, Joist(frame, 1), new XYZ(4.1, 3, 0.4), new AdditionalVerticalInfo(), AdditionalElementType.SupportStudVertical)));
        var stored = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor));
        var line = ((LocationCurve)Assert.Single(Assert.Single(stored.AdditionalVerticalElements).CreatedSegment.GetAllBeams(Doc)).Location).Curve;
        // 4.15 is the joist's face at 4 + 0.075 plus half the support's 0.15; like the joists, it
        // runs from y 0.15 to 5.85, between the rims.
        Assert.True(new XYZ(4.15, 0.15, 0.4).IsAlmostEqualTo(line.GetEndPoint(0)), $"{line.GetEndPoint(0)}");
        Assert.True(new XYZ(4.15, 5.85, 0.4).IsAlmostEqualTo(line.GetEndPoint(1)), $"{line.GetEndPoint(1)}");
    }

    [Fact]
    public void TheJoinCommandTakesTheFloorsEndJoistsInItsJoinsAndRefusesAJoistBetween()
    {
        var frame = FramedFloor();
        // Both end joists selected: the command shows the single-stud message.
        _layers._model.Select(EndJoist(frame, 0), EndJoist(frame, 1));
        Assert.Contains(CopingModel.Text("messageSelectSingleStud"), CopingModel.Shown(() => Run(nameof(cChageWallJoinTParametersDEBUG))).Shown);

        // The joist between is refused, so the end joist alone goes on to its end join (whose window is WPF).
        _layers._model.Select(Joist(frame, 1), EndJoist(frame, 1));
        Assert.Equal((Result.Succeeded, ""), CopingModel.Shown(() => Run(nameof(cChageWallJoinTParametersDEBUG))));
        // The end joist's end segment is found at index 1, the end at 9.925.
        Assert.NotNull(frame.FindEndSegmentByStud(EndJoist(frame, 1).UniqueId, out var index));
        Assert.Equal(1, index);
    }

    [Fact]
    public void AnEndJoistsJoinWindowShowsTheConnectionTheConfigurationGaveItsEndAndAnUpdateKeepsTheOneStoredOnIt()
    {
        // An end offset of 0.25 feet, which the join tab shows as 76.2 mm.
        var end = _layers.FrameJoists(c => c.DefaultWallFrame.FConnectionConfig.FrameHostEndOffset = 0.25).Last();
        _layers._model.Select(end);
        Assert.Equal((Result.Succeeded, ""), CopingModel.Shown(() => Run(nameof(cChageWallJoinTParametersDEBUG))));

        // The join window is WPF: the command finds the end of the joist, whose free join tab shows its connection (in mm).
        var frame = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor));
        var join = frame.FindEndSegmentByStud(end.UniqueId, out _);
        var tab = new FJoinInfoWPF(join.JoinType, new TypesFilter(), false, new Prism.Events.EventAggregator());
        tab.CreateRuleParameters(join, Doc, frame, new BeamTypesCahce(), frame.GetConfigurationType());
        Assert.Equal("76.2", tab.RuleParameters.FindParameter("FrameHostEndOffset").ValueString);

        // The window's OK: the end's connection edited and stored; the update lays the ends again with their own.
        tab.RuleParameters.FindParameter("FrameHostEndOffset").ValueString = "152.4";
        tab.UpdateFromRuleParameters(join);
        Assert.Throws<Autodesk.Revit.Exceptions.ModificationOutsideTransactionException>(() => frame.PersistOn(new FramingHost(_layers._floor), frame.LayerInfo.MainLayer)); // with no transaction open the store is refused: the stored frame stays as it was
        Assert.Equal(0.25, Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor)).SideSegments[1].ConnectionConfig.FrameHostEndOffset);
        using (var transaction = new Transaction(Doc, "OK"))
        {
            transaction.Start();
            // Inside a transaction the same store is accepted.
            frame.PersistOn(new FramingHost(_layers._floor), frame.LayerInfo.MainLayer);
            transaction.Commit();
        }

        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cUpdateFrame)));

        var ends = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor)).SideSegments;
        // One end keeps 0.25 from the configuration, and the edited end keeps the 0.5 stored on it
        // through the update.
        Assert.Equal(new[] { 0.25, 0.5 }, ends.Select(x => x.ConnectionConfig.FrameHostEndOffset));
    }

    [Fact]
    public void ABeamTakenOffTheFrameCanBeAddedToItAgain()
    {
        var frame = FramedFloor();
        // A loose member from (1, 1) to (9, 1) at the joists' height of 0.4, not part of the
        // frame.
        var beam = _layers._model.Member(new XYZ(1, 1, 0.4), new XYZ(9, 1, 0.4));
        // Selects the beam, picks the element, runs the command, and returns whether the frame
        // read anew from the floor now holds the beam.
        bool Held(string action, Element picked)
        {
            _layers._model.Select(beam);
            Selection.AddPick(picked.Id);
            Assert.Equal(Result.Succeeded, Run(action));
            return Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor)).IsFrameContainingElement(beam);
        }

        // Added by picking a joist of the frame, removed by picking the beam itself, then added
        // again.
        Assert.True(Held(nameof(cAddExternalFreeFrameElement), Joist(frame, 0)));
        Assert.False(Held(nameof(cRemoveExternalFreeFrameElementOrRemoveExternalElementsAssHorAdditional), beam));
        Assert.True(Held(nameof(cAddExternalFreeFrameElement), Joist(frame, 0)));
    }

    [Fact]
    public void TheCncPositionsOfEachJoistAreTheRimsItStandsBetweenAndOfEachRimItsJoists()
    {
        var frame = FramedFloor();
        // Every member but the first end joist gets the empty positions parameter, so that end
        // joist shows what becomes of a member without it.
        foreach (var member in frame.GetAllFrameBeams(Doc).Where(x => x.Id != EndJoist(frame, 0).Id))
            member.AddParameter(new Parameter(new InternalDefinition(CncMarkingPositionsWriter.PositionsParameter, dataType: SpecTypeId.String.Text), StorageType.String, ""));
        string Positions(Element e) => e.LookupParameter(CncMarkingPositionsWriter.PositionsParameter)?.AsString();
        var rims = new[] { Rim(frame.BottomLeftProfileSegmentGroup.Segments.Single()), Rim(frame.TopLeftProfileSegmentGroup.Segments.Single()) };

        // With nothing picked the command is Cancelled and the rims' values stay empty.
        Assert.Equal(Result.Cancelled, Run(nameof(cWritePositionsForCNCMarking)));
        Assert.All(rims, x => Assert.Equal("", Positions(x)));

        // One joist picked; positions are then written to every member that has the parameter, not
        // only to the one picked.
        Selection.AddPick(Joist(frame, 0).Id);
        Assert.Equal(Result.Succeeded, Run(nameof(cWritePositionsForCNCMarking)));

        // The joists end at the rims' faces, 5.7 long; the rims run from 0 along x. The end joist without the parameter is skipped.
        Assert.All(frame.VerticalSegmentGroups.Single().Segments.Select(x => x.GetAllBeams(Doc).Single()).Append(EndJoist(frame, 1)), x => Assert.Equal("0;1737", Positions(x)));
        // Positions are millimetres from the rim's start at x 0, rounded: end joists at 0.075 and
        // 9.925 feet give 23 and 3025, joists at 2, 4, 6, 8 feet give 610, 1219, 1829, 2438; the
        // joists' 5.7 feet give 1737.
        Assert.All(rims, x => Assert.Equal("23;610;1219;1829;2438;3025", Positions(x)));
        Assert.Null(Positions(EndJoist(frame, 0)));
    }

    [Fact]
    public void AGroupsFramesAreCopiedToTheSameHostsOfItsOtherInstancesAndDeletedFromAllOfThem()
    {
        // A bare element serves as a group type; groups that share it count as instances of one
        // group.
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
        // A same-type floor in a group of another type, which must not receive copies.
        var otherGroup = InGroup(_layers.NewFloor(type, 40), Doc.Add(new Element()).Id);
        // Yes answers the confirmation that framing a grouped floor asks for.
        _layers.Run(nameof(cFrameWall), TaskDialogResult.Yes);

        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cCopyFrameFromGroupToGroups)));
        // The floor in the other instance of the same group gets the full 8 members.
        Assert.Equal(8, Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(copy)).GetAllFrameBeams(Doc).Count);
        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(otherGroup));

        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cDeleteFramesInGroups)));
        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor));
        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(copy));
        // Deleting from groups removes the frames of both instances and every member.
        Assert.Empty(Doc.Elements.OfType<FamilyInstance>());
    }

    [Fact]
    public void TheCheckWindowListsTheFramedHostsWhoseFramedLayerChangedInTheirType()
    {
        _layers.Run(nameof(cFrameWall));
        Assert.Equal(Result.Succeeded, Run(nameof(cCheckWallFramings)));
        // The command leaves its form open; the test finds it among the open forms and closes it
        // in finally, so it does not stay open whether or not an assertion fails.
        var window = System.Windows.Forms.Application.OpenForms.OfType<CheckWallFramingsForm>().Single();
        var rows = window.Controls.OfType<System.Windows.Forms.ListView>().Single().Items;
        try
        {
            Assert.Empty(rows);
            // Changing the structure layer from 0.8 to 0.7 in the floor type makes the framed
            // floor's layer differ from its type.
            using (new ModelChange(Doc))
                ((FloorType)Doc.GetElement(_layers._floor.GetTypeId())).SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(
                    new List<CompoundStructureLayer> { new(0.1, MaterialFunctionAssignment.None, ElementId.InvalidElementId), new(0.7, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) }));

            // The form's list is refreshed from the document; its single row's text is the floor's
            // id.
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
        // Answer fills in the form when it opens: the minimal nogging cut length row gets 304.8
        // and the form closes with OK.
        using (CopingModel.Answer(form => form is DefaultOptionsForm, form =>
               {
                   var rows = form.Controls.OfType<System.Windows.Forms.DataGridView>().Single().Rows.Cast<System.Windows.Forms.DataGridViewRow>();
                   rows.Single(x => ((RuleParameterExtended)x.Tag).Name == "ruleMinimalNoggingCutLength").Cells[1].Value = "304.8";
                   form.DialogResult = System.Windows.Forms.DialogResult.OK;
               }))
        {
            Assert.Equal(Result.Succeeded, Run(nameof(cWPFDefaultOptions)));
        }

        // 304.8 mm is stored as 1.0 foot, compared to 6 decimals.
        Assert.Equal(1.0, ToolSettings.GetConfig(null).MinimalNoggingCutLength!.Value, 6);
    }

    [Fact]
    public void TheCustomConnectionsCheckNamesTheConfigurationsWhoseConnectionTypeTheDocumentLacks()
    {
        // Writes a wood configuration whose end connection has a custom connection overriding the
        // type typeUid, with one join item.
        void WithConnectionOf(string name, string typeUid) => FrameLayersTests.Configuration(name, ConfigurationType.Wood, typeUid, c =>
            c.DefaultWallFrame.FConnectionConfig.CustomConnection = new CustomConnectionBase
            {
                OverrideTypeUID = typeUid,
                Definition = { Items = { new CustomJoinItem { JoinItemDefinition = new JoinItemDefinition { Count = 1, Width = 0.2 } } } }
            });
        WithConnectionOf("Lacking", "missing");
        // The floor type's UniqueId exists in the document, so "Having" is not named; "Floor",
        // written without a custom connection, is not named either.
        WithConnectionOf("Having", Doc.GetElement(_layers._floor.GetTypeId()).UniqueId);
        // The cache is dropped so the command reads both new configurations.
        CacheManager.Remove<WallPlusConfigRepository>();

        var (result, shown) = CopingModel.Shown(() => Run(nameof(cCheckCustomConnections)));

        Assert.Equal(Result.Succeeded, result);
        // The message names each configuration whose type is lacking, followed by a colon.
        Assert.Contains("Lacking: ", shown);
        Assert.DoesNotContain("Having", shown);
        Assert.DoesNotContain("Floor", shown);
    }

    [Fact]
    public void ANewConfigurationAndOneSavedFromAFrameAreOfferedInTheHostLinkWindowAndALayerLinkedThereIsFramedByIt()
    {
        FrameLayersTests.Configuration("Joists", ConfigurationType.Wood, _layers._joist.UniqueId);
        _layers.FrameJoists();
        // its name is asked in a WPF dialog, which can't load under Mono, and the command says it failed; what its OK
        // saves under the name "Saved"
        Assert.Equal(Result.Failed, _layers.Run(nameof(cSaveFramingAsConfiguration)));
        // What the command's OK would save: the frame converted to configuration XML, given a new
        // GUID and persisted as "Saved"; the cache is then dropped so the repository sees it.
        var saved = TotalWallFrameToDefaultFrameInfoUtils.ConvertToXml(Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor)));
        saved.GUID = Guid.NewGuid().ToString();
        saved.Persist("Saved");
        CacheManager.Remove<WallPlusConfigRepository>();
        var tool = GLOBAL_STATE.FRAME_HOST_TYPE;
        // The link lookups below run with the tool kind set to floor framing; the earlier kind is
        // restored in finally.
        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.FloorFrame;
        try
        {
            // What cWallLink's window binds (the floor type's layers) and its Save stores; the configurations that its
            // converter MultiBindingHostLinkConfigs (WPF, so followed) offers a layer: those allowed for its layer type
            // that a wood tool's are, of material Wood.
            var links = FrameHostTypesMegaConfig.GetAllLinkInfo(Doc);
            var core = links.FindInConfig((HostObjAttributes)Doc.GetElement(_layers._floor.GetTypeId())).LayerInfo[1];
            var offered = ConfigurationTypeToFrameLayerTypeMapper.GetAllowed(links.FramingConfigurations, core.FramingLayerType)
                .Where(x => x.StrMaterialType == StructuralMaterialType.Wood).Select(x => x.DisplayName).ToList();
            // "Joists" is offered for the floor type's layer 1; that layer is linked to "Saved"
            // and the links are stored.
            Assert.Contains("Joists", offered);
            core.ConfigurationName = Assert.Single(offered, x => x == "Saved");
            links.Persist();
        }
        finally
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = tool;
        }

        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cFrameWall), TaskDialogResult.CommandLink2)); // framed again (deleted first)

        // The new frame records "Saved" as the configuration it was laid from.
        Assert.Equal("Saved", Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor)).CommonWallFrameInfo.InitialConfigurationName);
    }

    [Fact]
    public void ADetailOnAVerticalFaceLiesOnTheFaceOfTheStudSideOrPlateSideChosen()
    {
        _layers.Run(nameof(cFrameWall));
        var frame = TotalFrameUtils.GetTotalFramesFromElement(_layers._floor).Single();
        // The single placed member of a segment's beam.
        FamilyInstance Beam(Revit.FramingExtensions4D.Classes.DataClasses.Profile.IProfileCurve segment) => (FamilyInstance)segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(Doc);
        var joist = Beam(frame.VerticalSegmentGroups.Single().Segments[0]);
        var plate = Beam(frame.BottomLeftProfileSegmentGroup.Segments.Single());
        // Gives both members a 0.15 by 0.8 section, so each has faces to host a detail.
        CopingModel.AddSection(joist, 0.15, 0.8);
        CopingModel.AddSection(plate, 0.15, 0.8);
        var screw = Doc.Add(new FamilySymbol());
        var config = new DetailOnVerticalConfig
        {
            RP = new RuleParameterExtended { ValueString = screw.UniqueId },
            DefaultStudSide = OffsetFromType.FromFrameRight,
            DefaultPlateSide = InsertLocation.Top
        };

        // One detail per member, on the joist's right side and on the plate's top.
        new AdditionalDetailsCreatorSimple(Doc, config).Create(new List<FamilyInstance> { joist, plate });

        // The floor's frame runs left to right along X and bottom to top along Y: the joist's right face, the plate's top face.
        var details = Doc.Elements.OfType<FamilyInstance>().Where(x => x.GetTypeId() == screw.Id).ToList();
        Assert.Equal(new[] { joist, plate }, details.Select(x => x.Host));
        XYZ Normal(FamilyInstance detail) => ((PlanarFace)detail.Host.GetGeometryObjectFromReference(detail.HostFace)).FaceNormal;
        Assert.True(Normal(details[0]).IsAlmostEqualTo(XYZ.BasisX) && Normal(details[1]).IsAlmostEqualTo(XYZ.BasisY));
        var start = ((LocationCurve)joist.Location).Curve.GetEndPoint(0);
        // The joist's right face is 0.075, half its 0.15 width, from its line.
        Assert.True(((LocationPoint)details[0].Location).Point.IsAlmostEqualTo(start + XYZ.BasisX * 0.075));
        // The plate's line is at y 0.075, so its top face is at 0.15.
        Assert.Equal(0.15, ((LocationPoint)details[1].Location).Point.Y, 6);
        // The detail ids are stored on the frame in the order they were created.
        Assert.Equal(details.Select(x => x.UniqueId), TotalFrameUtils.GetTotalFramesFromElement(_layers._floor).Single().AdditionalElementsManager.AdditionalDetails);
    }

    /// <summary>The floor, with a window from 3 to 5 along it, framed by cFrameWall; the window picked.</summary>
    private (TotalFrame Frame, FrameOpening Opening) FramedWindowPicked(Action<FrameConfigurationInfo> configure = null)
    {
        // The window at x 3 is added before framing, so the frame has an opening for it.
        var window = _layers.Window(_layers._floor, 3);
        _layers.FrameJoists(configure);
        // The selection is cleared and only the window picked, so commands run by the local Run
        // act on it.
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
        // The opening keeps "Floor", the configuration its floor was framed with, as its initial
        // name.
        Assert.Equal("Floor", opening.InitialConfigurationName);
        // The command's save step, called directly with the name "Wide".
        Assert.Equal(Result.Succeeded, MultiHostMiscServices.SaveOpeningConfig((FrameConfigurationInfo)frame.DefaultFrameInfo, opening, "Wide"));

        // The opening configuration is filed under "Floor" and read back by the name "Wide", as a
        // wood window configuration.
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
        // A new floor with no type or frame is picked; each command refuses it and the run ends
        // Cancelled, with the framed floor's member ids unchanged.
        _layers.Run(nameof(cFrameWall));
        var beams = TotalFrameUtils.GetTotalFramesFromElement(_layers._floor).Single().GetAllFrameBeams(Doc).Select(x => x.Id).ToList();
        Selection.SetElementIds(new ElementId[0]);
        Selection.AddPick(Doc.Add(new Floor()).Id);

        Assert.Equal(Result.Cancelled, Run(action));

        Assert.Equal(beams, TotalFrameUtils.GetTotalFramesFromElement(_layers._floor).Single().GetAllFrameBeams(Doc).Select(x => x.Id));
    }

    /// <summary>
    /// Runs a window's OK work as the window does: queued to the executor that the framing tool's start publishes, which
    /// Revit runs when it is idle; the work leaves no transaction open.
    /// </summary>
    private void RunOk(Action work)
    {
        // A new controlled application goes through the framing tool's startup, which publishes
        // the executor used next.
        var application = new UIControlledApplication(new ControlledApplication(), new AddInId(Guid.NewGuid()));
        FramingStartupUtils.OnAppStartup(application);
        try
        {
            // Queues the work under the executor's name; ExecuteRaised then runs what was queued
            // against the model's UI application.
            TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor")(work);
            ExternalEvent.ExecuteRaised(_layers._model.UiApp);
        }
        finally
        {
            // Unregisters the updater under the add-in id the startup was given, even if the work
            // throws.
            FrameCopyTriggerUpdater.UnregisterUpdater(application.ActiveAddInId);
        }
        Assert.False(Doc.IsModifiable);
    }

    [Fact]
    public void TheFrameWindowsOkLaysTheFrameAgainByItsChangedSettings()
    {
        var frame = FramedFloor();

        // cModifyFrame's window (WPF) changes the frame's settings; its OK updates the frame (ModifyFrameApplyManager.RunUpdate)
        frame.CommonWallFrameInfo.Spacing = 3;
        RunOk(() => new FramingUpdater(frame.FramingHost, frame) { IsApplyManagerUpdater = true }.UpdateFrame(frame, false));

        // Spacing 3 over 10 gives 3, 6 and 9.
        Assert.Equal(new[] { 3.0, 6, 9 }, JoistXs(_layers._floor));
    }

    /// <summary>The x of the start of each joist between the end joists of the floor's frame.</summary>
    private double[] JoistXs(Floor floor) => Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(floor)).VerticalSegmentGroups.Single().Segments
        .Select(x => Math.Round(((LocationCurve)x.GetAllBeams(Doc).Single().Location).Curve.GetEndPoint(0).X, 3)).ToArray();

    [Fact]
    public void TheFramingConfigurationWindowsApplyFramesThePickedFloorAgainByTheConfigurationShown()
    {
        FramedFloor();
        // the window (WPF) shows the configuration "Floor", its spacing changed; its Apply frames the floor picked by it
        var config = WallPlusConfigRepository.GetConfigurationByName("Floor");
        config.DefaultVerticalStudsInfo.Spacing = 3;
        var uiApp = new UIApplication(Doc.Application); // as FramingConfigurationsShower hands it to ApplyConfigurationManager
        // The floor is picked, so the selection manager returns it without prompting anyone.
        Selection.AddPick(_layers._floor.Id);

        // what ApplyConfigurationManager.OnApply queues
        RunOk(() =>
        {
            // The transaction is opened and committed through GlobalTransaction, so RunOk finds
            // none left open.
            GlobalTransaction.StartTransaction();
            SelectionUtils.ClearSelection(uiApp.ActiveUIDocument);
            var floor = FramedHostObjectSelectionManager.GetSelectedFrameHostToFrameOrPrompt(uiApp.ActiveUIDocument, null).Single();
            // Finds the floor type's layer links among all links stored.
            var links = FrameHostTypesMegaConfig.GetAllLinkInfo(Doc).FindInConfig(HostObjectUtilities.GetHostObjectType(floor.ParentHost));
            // ByFrameLayerType is passed here, while the opening apply path below passes
            // ByFramingConfig.
            new FilteredFramingService(uiApp.ActiveUIDocument, config, ConfigurationPickMode.ByFrameLayerType, null, ApplyFramingConfigurationSource.Frame)
                .FrameLayers(out _, floor, links);
            GlobalTransaction.CommitTransactionWallPlus();
        });

        Assert.Equal(new[] { 3.0, 6, 9 }, JoistXs(_layers._floor));
    }

    [Fact]
    public void TheFramesWindowsApplyForSeveralFramesGivesEachTheFirstFramesChangedSettingsAndLaysThemAgain()
    {
        var other = _layers.NewFloor((FloorType)Doc.GetElement(_layers._floor.GetTypeId()), 20);
        _layers._model.Select(_layers._floor, other);
        // Run acts on the selection, so both floors are framed by one command.
        Run(nameof(cFrameWall));
        var frames = new[] { _layers._floor, other }.Select(x => Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(x))).ToList();
        // cModifyMultipleFrames' window (WPF) shows the first frame's settings; its spacing changed there is taken into the frame
        frames[0].CommonWallFrameInfo.Spacing = frames[0].DefaultFrameInfo.DefaultVerticalStudsInfo.Spacing = 3;
        var uiDoc = new UIApplication(Doc.Application).ActiveUIDocument; // as ModifyFrameApplyManager takes it

        // what ModifyFrameApplyManager.RunUpdate does for several frames, on OK and on Apply
        RunOk(() =>
        {
            // The first frame's settings are taken once and given to every frame.
            var settings = TotalWallFrameToDefaultFrameInfoUtils.ConvertToXml(frames[0]);
            foreach (var frame in frames)
            {
                FrameDefaultUtilities.SetDefaultSettingsToFrame(uiDoc.Document, frame, frame.FramingHost.ParentHost, settings, false, true);
                new FramingUpdater(frame.FramingHost, frame) { IsApplyManagerUpdater = true }.UpdateFrame(frame, false);
                // The document is regenerated after each frame is laid.
                DocumentRefreshUtils.RegenerateDocument(uiDoc.Document);
            }
        });

        Assert.Equal(new[] { 3.0, 6, 9 }, JoistXs(_layers._floor));
        // The second floor starts at 20, so its joists are at 23, 26 and 29.
        Assert.Equal(new[] { 23.0, 26, 29 }, JoistXs(other));
    }

    [Fact]
    public void TheEndJoinWindowsOkStoresTheFrameOnItsHostAndLaysItAgainInACommittedTransaction()
    {
        var frame = FramedFloor();
        var updater = FramingUpdater.GetUpdaterForFrame(frame.FramingHost, frame);
        var changed = new List<ElementId>();
        // Collects every element modified by each document change from here on.
        Doc.Application.DocumentChanged += (_, e) => changed.AddRange(e.GetModifiedElementIds());

        // cChageWallJoinTParametersDEBUG's window (WPF) changes an end's join; its OK stores the frame and updates it
        RunOk(() =>
        {
            frame.PersistOn(frame.FramingHost, updater.MainLayer);
            updater.UpdateFrame(frame, true, null);
        });

        // Storing the frame modified the floor itself.
        Assert.Contains(_layers._floor.Id, changed);
        // The second end segment keeps its UID through the store and the update.
        Assert.Equal(frame.SideSegments[1].UID, Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor)).SideSegments[1].UID);
    }

    /// <summary>
    /// A new structural framing type with no parameters.
    /// </summary>
    private FamilySymbol NewType() => Doc.Add(new FamilySymbol { Category = Category.GetCategory(Doc, BuiltInCategory.OST_StructuralFraming) });

    [Fact]
    public void ChangingAnOpeningToDefaultLaysItsHeaderAndSillAgainByTheSettingsItTakes()
    {
        var (_, opening) = FramedWindowPicked();
        var (header, sill) = (NewType(), NewType());
        // A window configuration with new header and sill types, filed under "Floor" as a wood,
        // non-bearing window configuration named "Wide window".
        var wide = new FrameInfoOpeningConfig { OpeningType = WallOpeningType.Window, Header = { OverrideTypeUID = header.UniqueId }, Sill = { OverrideTypeUID = sill.UniqueId } };
        wide.Persist(new FrameConfigurationData("g", "Floor", ConfigurationType.Wood, BearingType.NonBearing, WallOpeningType.Window), "Wide window");
        var ranges = new OpeningConfigurationRanges();
        // A non-bearing range from 1 to 4 pointing at "Wide window", stored for windows; this is
        // what the command is expected to pick for the 2 by 2 window.
        ranges.NonBearingWalls.Ranges.Add(new CobnfigurationFromToItem(1, 4) { ConfigurationGUID = new(wide.GUID, "Wide window") });
        ranges.Persist(WallOpeningType.Window);
        var (headerBeam, sillBeam) = (opening.HeaderFrame.ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(Doc), opening.SillFrame.ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(Doc));
        // The instance count before the command, to show the header and sill are retyped rather
        // than added.
        var count = Doc.Elements.OfType<FamilyInstance>().Count();

        Assert.Equal(Result.Succeeded, Run(nameof(cChangeToDefaultOpening)));

        // The same header and sill instances now carry the new types.
        Assert.Equal((header.Id, sill.Id), (headerBeam.GetTypeId(), sillBeam.GetTypeId()));
        Assert.Equal(count, Doc.Elements.OfType<FamilyInstance>().Count());
    }

    [Fact]
    public void ChangingAChangedOpeningToDefaultLaysItsHeaderSillAndCripplesAgainByTheConfigurationsTypes()
    {
        var (frame, opening) = FramedWindowPicked(c => c.DefaultWallFrame.ToolsSettings.AutoAllignCripplesWithStuds = true);
        var changed = NewType();
        var settings = opening.OpeningSettings;
        // Header, sill and both cripple kinds get the new type, then the settings are applied in a
        // transaction.
        foreach (var member in new[] { settings.Header, settings.Sill, settings.TopCripple, settings.BottomCripple })
            member.OverrideTypeUID = changed.UniqueId;
        using (var transaction = new Transaction(Doc, "OK"))
        {
            // what the opening window's OK (cModifyMultiOpening) does with the settings changed there
            transaction.Start();
            new OpeningSettingApplyer(Doc, frame).Apply(opening, settings);
            transaction.Commit();
        }
        // Members of the changed type before the reset; after it the same number of members carry
        // the joist type.
        var count = Doc.Elements.OfType<FamilyInstance>().Count(x => x.GetTypeId() == changed.Id);

        Assert.Equal(Result.Succeeded, Run(nameof(cChangeToDefaultOpening)));

        // The configuration gives the header and sill the plates' type, the cripples the joists'.
        var reset = FrameOpeningUtils.FindOpening(Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor)), opening.OpeningInfo.OpeningUID);
        var members = new[] { reset.HeaderFrame.ProfileCurve, reset.SillFrame.ProfileCurve }.Concat(reset.TopCrippleStudsManager.Studs.Concat(reset.BottomCrippleStudsManager.Studs).Select(x => x.ProfileCurve))
            .Select(x => x.FramingBeamsMngr.FramingBeams.Single().GetBeam(Doc)).ToList();
        Assert.Equal(count, members.Count);
        Assert.All(members, x => Assert.Equal(_layers._joist.Id, x.GetTypeId()));
        // The reset clears the header's type override.
        Assert.Null(reset.OpeningSettings.Header.OverrideTypeUID);
    }

    [Fact]
    public void TheOpeningConfigurationWindowsApplyLaysThePickedWindowAgainByTheConfigurationShown()
    {
        FramedWindowPicked();
        var (header, sill) = (NewType(), NewType());
        // cDefaultWindowConfig's opening configuration window (WPF) shows "Wide window" of the framing window's "Floor"
        var wide = new FrameInfoOpeningConfig { OpeningType = WallOpeningType.Window, Header = { OverrideTypeUID = header.UniqueId }, Sill = { OverrideTypeUID = sill.UniqueId } };
        var framing = WallPlusConfigRepository.GetConfigurationByName("Floor");
        var uiDoc = new UIApplication(Doc.Application).ActiveUIDocument; // as ConfigurationRanges hands it to OpeningConfigurationApplyManager

        // what OpeningConfigurationApplyManager.OnApply queues
        RunOk(() =>
        {
            GlobalTransaction.StartTransaction();
            // The filter accepts window openings; the manager reads the picked window's opening id
            // and its host.
            var predicate = OpeningSelectionFilterFactory.GetSelectionFilter(WallOpeningType.Window, false, false);
            FramedHostObjectSelectionManager.GetSingleOpeningAndFrame(uiDoc, predicate, out var openingId, out var host, out _, false);
            var links = FrameHostTypesMegaConfig.GetAllLinkInfo(Doc).FindInConfig(HostObjectUtilities.GetHostObjectType(host.FrameHost.ParentHost));
            new FilteredFramingService(uiDoc, framing, ConfigurationPickMode.ByFramingConfig, host, ApplyFramingConfigurationSource.Opening)
                .FrameLayers(out var frames, host.FrameHost, links);
            // The floor is framed anew by "Floor", so the window's opening is looked up in the new
            // first frame.
            var frame = frames.First();
            var opening = frame.FindOpening(openingId);
            FrameOpeningSettingsApplier.ApplyDefault(opening, wide, uiDoc.Document, frame);
            new OpeningSettingApplyer(uiDoc.Document, frame).Apply(opening, wide);
            FramingUpdater.GetUpdaterForFrame(host.FrameHost, frame).UpdateFrame(frame);
            GlobalTransaction.CommitTransactionWallPlus();
        });

        // One header and one sill of the new types, for the single window.
        Assert.Equal((1, 1), (Doc.Elements.OfType<FamilyInstance>().Count(x => x.GetTypeId() == header.Id), Doc.Elements.OfType<FamilyInstance>().Count(x => x.GetTypeId() == sill.Id)));
    }

    [Fact]
    public void TheOpeningWindowsOkGivesEveryPickedOpeningItsSettingsAndLaysItsHeaderAgain()
    {
        // A second window at x 6, added before the first at 3 and before the floor is framed.
        _layers.Window(_layers._floor, 6);
        var (frame, first) = FramedWindowPicked();
        var header = NewType();

        // the opening window (WPF) shows the first opening's settings; its OK gives them, changed, to each opening picked
        first.OpeningSettings.Header.OverrideTypeUID = header.UniqueId;
        RunOk(() =>
        {
            // Every opening of the frame gets the first opening's changed settings.
            foreach (var opening in frame.FrameOpenings.ToList())
                new OpeningSettingApplyer(Doc, frame).Apply(opening, first.OpeningSettings);
        });

        // Two headers of the new type, one for each window.
        Assert.Equal(2, Doc.Elements.OfType<FamilyInstance>().Count(x => x.GetTypeId() == header.Id));
        Assert.All(Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_layers._floor)).FrameOpenings, x => Assert.Equal(header.UniqueId, x.OpeningSettings.Header.OverrideTypeUID));
    }
}
