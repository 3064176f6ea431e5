using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.AdditionalElements;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.Modify;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class BracingCommandTests
{
    private readonly CopingModel _model = new CopingModel();
    private readonly Wall _wall;
    private readonly FamilyInstance[] _studs;
    private readonly FamilySymbol _braceType;
    private readonly FamilySymbol _cornerType;

    /// <summary>
    /// A framed wall along X (its exterior towards +Y) with a 0.5 thick frame layer, 8 ft studs every 2 ft from 0 to
    /// 16, braces 0.1 wide and corner braces 0.3 wide.
    /// </summary>
    public BracingCommandTests()
    {
        var doc = _model.Document;
        _wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(18, 0, 0))) });
        _studs = Enumerable.Range(0, 9).Select(i => _model.Member(new XYZ(2 * i, 0, 0), new XYZ(2 * i, 0, 8))).ToArray();
        _braceType = Type(0.1);
        _cornerType = Type(0.3);
        var frame = new TotalFrame
        {
            CommonWallFrameInfo = new CommonWallFrameInfo { StartToEndDirection = new Revit.Extentions.Serialization.XYZ(XYZ.BasisX) },
            DefaultFrameInfo = new DefaultFrameInfo
            {
                DefaultVerticalStudsInfo = { TypeUID = doc.GetElement(_studs[0].GetTypeId()).UniqueId },
                DefaultBracingInfo = { TypeUID = _braceType.UniqueId },
                DefaultCornerBracingInfo = { TypeUID = _cornerType.UniqueId },
                DefaultBracingGroupSettings = { TypeUID = _braceType.UniqueId }
            },
            VerticalSegmentGroups = [new VerticalFrameSegmentGroup { Segments = _studs.Select(Stud).ToList() }]
        };
        foreach (var stud in _studs) StudInfo.PersistOn(stud, _wall.UniqueId, string.Empty);
        frame.PersistOn(new FramingHost(_wall), new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
    }

    private FamilySymbol Type(double b)
    {
        var type = _model.Document.Add(new FamilySymbol { Category = Category.GetCategory(_model.Document, BuiltInCategory.OST_StructuralFraming) });
        type.AddParameter(new Parameter(new InternalDefinition("b"), StorageType.Double, b));
        return type;
    }

    private static VerticalFrameSegment Stud(FamilyInstance beam)
    {
        var curve = new ProfileCurve();
        curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(beam, null));
        return new VerticalFrameSegment { UID = beam.UniqueId, ProfileCurve = curve };
    }

    private TotalFrame StoredFrame() => Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_wall));

    private Result Run(string action, params Element[] picks)
    {
        foreach (var pick in picks)
            _model.UiApp.ActiveUIDocument.Selection.AddPick(pick.Id);
        var core = new Core { UiApp = _model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core.Result;
    }

    private void InTransaction(System.Action action)
    {
        var transaction = new Transaction(_model.Document, "OK");
        transaction.Start();
        action();
        transaction.Commit();
    }

    private FrameBrace StoredBrace() => Assert.Single(StoredFrame().BracingManager.Braces);

    private static Line LineOf(Element element) => (Line)((LocationCurve)element.Location).Curve;

    private static bool CutBy(Element cut, Element cutting) => SolidSolidCutUtils.GetCuttingSolids(cut).Contains(cutting.Id);

    [Theory]
    [InlineData(nameof(cAddBracingBetweenStuds), BraceAddPossiton.ToExterior, 0.2)]
    [InlineData(nameof(cAddBracingBetweenStudsInternal), BraceAddPossiton.ToInterior, -0.2)]
    public void TheBracingCommandsPlaceOneBraceAcrossTheStudsFlushWithTheirFaceAndCutTheStudsItCrosses(string action, BraceAddPossiton position, double y)
    {
        Assert.Equal(Result.Succeeded, Run(action, _studs[0], _studs[3]));

        var brace = StoredBrace();
        Assert.True(brace.Continuous);
        Assert.Equal(position, brace.Position);
        Assert.Equal(_braceType.UniqueId, brace.Settings.TypeUID);
        var beam = Assert.Single(brace.GetAllBeams(_model.Document));
        Assert.Equal(_braceType.Id, beam.GetTypeId());
        // From the bottom of the first stud to the top of the second; its 0.1 width inside the layer's 0.5.
        Assert.True(LineOf(beam).GetEndPoint(0).IsAlmostEqualTo(new XYZ(0, y, 0)));
        Assert.True(LineOf(beam).GetEndPoint(1).IsAlmostEqualTo(new XYZ(6, y, 8)));
        Assert.All(_studs.Take(4), x => Assert.True(CutBy(x, beam)));
        Assert.False(CutBy(_studs[4], beam));
        Assert.Empty(StoredFrame().BracingGroupManager.Groups);
    }

    [Fact]
    public void TheCentreNonContinuousCommandPlacesABraceInEachBayCutByTheStudsApartFromTheBraceGroups()
    {
        Assert.Equal(Result.Succeeded, Run(nameof(cAddBracingBetweenStudsCenterNonContinious), _studs[3], _studs[1]));

        var brace = StoredBrace();
        Assert.False(brace.Continuous);
        var beams = brace.GetAllBeams(_model.Document);
        Assert.Equal(2, beams.Count);
        Assert.All(beams, x => Assert.Equal(0, LineOf(x).GetEndPoint(0).Y, 6));
        Assert.True(LineOf(beams[0]).GetEndPoint(0).IsAlmostEqualTo(new XYZ(6, 0, 0)));
        Assert.Equal(new[] { _studs[2].Id, _studs[3].Id }, SolidSolidCutUtils.GetCuttingSolids(beams[0]).OrderBy(x => x.Value));
        Assert.Empty(StoredFrame().BracingGroupManager.Groups);
    }

    [Theory]
    [InlineData(nameof(cAddCornerBrace), 0.0)]
    [InlineData(nameof(cAddCornerBraceExternalSide), 0.1)]
    [InlineData(nameof(cAddCornerBraceInternalSide), -0.1)]
    public void TheCornerBraceCommandsRunFromTheTopOfTheNearerEndStudDownToTheBottomPlate(string action, double y)
    {
        Assert.Equal(Result.Succeeded, Run(action, _studs[7]));

        var beam = Assert.Single(StoredBrace().GetAllBeams(_model.Document));
        Assert.Equal(_cornerType.Id, beam.GetTypeId());
        // At 45 degrees over the studs' 8 ft, its 0.3 width inside the layer where it is flush with a face.
        Assert.True(LineOf(beam).GetEndPoint(0).IsAlmostEqualTo(new XYZ(16, y, 8)));
        Assert.True(LineOf(beam).GetEndPoint(1).IsAlmostEqualTo(new XYZ(8, y, 0)));
        Assert.All(_studs.Skip(4), x => Assert.True(CutBy(x, beam)));
        Assert.False(CutBy(_studs[3], beam));
    }

    [Fact]
    public void ACancelledPickAddsNothing()
    {
        Assert.Equal(Result.Cancelled, Run(nameof(cAddBracingBetweenStuds), _studs[0]));

        Assert.Null(StoredFrame().BracingManager);
        Assert.Equal(_studs.Length, _model.Document.Elements.OfType<FamilyInstance>().Count());
    }

    [Fact]
    public void TheDeleteBraceCommandDeletesThePickedBraceAndItsRecordAndRefusesAStud()
    {
        Run(nameof(cAddBracingBetweenStuds), _studs[0], _studs[2]);
        var beam = Assert.Single(StoredBrace().GetAllBeams(_model.Document));

        Assert.Equal(Result.Cancelled, Run(nameof(cDeleteBrace), _studs[1]));
        Assert.Single(StoredFrame().BracingManager.Braces);

        Assert.Equal(Result.Succeeded, Run(nameof(cDeleteBrace), beam));
        Assert.Null(_model.Document.GetElement(beam.Id));
        Assert.Empty(StoredFrame().BracingManager.Braces);
    }

    [Fact]
    public void AModifiedBraceIsRebuiltByItsNewTypeAndTheModifyCommandRefusesAStud()
    {
        Run(nameof(cAddBracingBetweenStuds), _studs[0], _studs[2]);
        Assert.Equal(Result.Cancelled, Run(nameof(cModifyBrace), _studs[1]));

        // What the dialog's OK runs, once its bracing tab has taken the type chosen into the brace's settings.
        var frame = StoredFrame();
        var brace = Assert.Single(frame.BracingManager.Braces);
        var old = Assert.Single(brace.GetAllBeams(_model.Document));
        var tab = new BracingInfoVM(brace.Settings, null, default, false);
        tab.CreateRuleParameters(_model.Document, null, default);
        tab.RuleParameters.FindParameter(brace.Settings.GroupName + "ruleBeamType").ValueString = _cornerType.UniqueId;
        tab.UpdateFromRuleParameters(_model.Document);
        InTransaction(() => FrameBracingService.Update(new FramingHost(_wall), frame, brace));

        var beam = Assert.Single(StoredBrace().GetAllBeams(_model.Document));
        Assert.Null(_model.Document.GetElement(old.Id));
        Assert.Equal(_cornerType.Id, beam.GetTypeId());
        Assert.Equal(0.1, LineOf(beam).GetEndPoint(0).Y, 6);
    }

    [Fact]
    public void TheDeleteBraceGroupCommandDeletesThePickedGroupWithItsMembersAndRefusesAPlacedBrace()
    {
        Run(nameof(cAddBracingBetweenStuds), _studs[4], _studs[6]);
        var brace = Assert.Single(StoredBrace().GetAllBeams(_model.Document));
        Run(nameof(cAutoAddBracesBetweenTwo), _studs[0], _studs[2]);
        var members = Assert.Single(StoredFrame().BracingGroupManager.Groups).GetAllBeams(_model.Document);
        Assert.Equal(2, members.Count);

        Assert.Equal(Result.Cancelled, Run(nameof(cDeleteBraceGroup), brace));
        Assert.Single(StoredFrame().BracingGroupManager.Groups);

        Assert.Equal(Result.Succeeded, Run(nameof(cDeleteBraceGroup), members[1]));
        Assert.Empty(StoredFrame().BracingGroupManager.Groups);
        Assert.All(members, x => Assert.Null(_model.Document.GetElement(x.Id)));
        Assert.NotNull(_model.Document.GetElement(brace.Id));
    }

    [Fact]
    public void AModifiedBraceGroupIsRebuiltByItsNewTypeAndTheModifyCommandRefusesAStud()
    {
        Run(nameof(cAutoAddBracesBetweenTwo), _studs[0], _studs[2]);
        Assert.Equal(Result.Cancelled, Run(nameof(cModifyBraceGroup), _studs[1]));

        var frame = StoredFrame();
        var group = Assert.Single(frame.BracingGroupManager.Groups);
        var tab = new BraceGroupSettingsVM(group.Settings, default, null, default, false);
        tab.CreateRuleParameters(_model.Document, "", null, default);
        tab.RuleParameters.FindParameter(group.Settings.GroupName + "ruleBeamType").ValueString = _cornerType.UniqueId;
        tab.UpdateFromRuleParameters(_model.Document);
        InTransaction(() => BraceGroupModifier.Rebuild(new FramingHost(_wall), frame, group));

        var beams = Assert.Single(StoredFrame().BracingGroupManager.Groups).GetAllBeams(_model.Document);
        Assert.Equal(2, beams.Count);
        Assert.All(beams, x => Assert.Equal(_cornerType.Id, x.GetTypeId()));
        Assert.Equal(new[] { _studs[0].Id, _studs[1].Id }, SolidSolidCutUtils.GetCuttingSolids(beams[0]).OrderBy(x => x.Value));
        Assert.Equal(2, _model.Document.Elements.OfType<FamilyInstance>().Count() - _studs.Length);
    }
}
