using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.AdditionalElements;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.Modify;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

/// <summary>Braces on the floor framed by cFrameWall (<see cref="FramedFloor"/>): braces 0.1 wide, corner braces 0.3.</summary>
public class BracingCommandTests : IDisposable
{
    private readonly FrameLayersTests _layers = new();
    private readonly CopingModel _model;
    private readonly Floor _floor;
    private readonly FamilyInstance[] _studs;
    private readonly FamilySymbol _braceType;
    private readonly FamilySymbol _cornerType;

    public BracingCommandTests()
    {
        _model = _layers._model;
        _floor = _layers._floor;
        _braceType = Type(0.1);
        _cornerType = Type(0.3);
        _studs = _layers.FrameJoists(c =>
        {
            c.DefaultBracingInfo.TypeUID = _braceType.UniqueId;
            c.DefaultCornerBracingInfo.TypeUID = _cornerType.UniqueId;
            c.DefaultBracingGroupSettings.TypeUID = _braceType.UniqueId;
        });
    }

    public void Dispose() => _layers.Dispose();

    private FamilySymbol Type(double b)
    {
        var type = _model.Document.Add(new FamilySymbol { Category = Category.GetCategory(_model.Document, BuiltInCategory.OST_StructuralFraming) });
        type.AddParameter(new Parameter(new InternalDefinition("b"), StorageType.Double, b));
        return type;
    }

    private TotalFrame StoredFrame() => Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_floor));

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
    [InlineData(nameof(cAddBracingBetweenStuds), BraceAddPossiton.ToExterior, 0.75)]
    [InlineData(nameof(cAddBracingBetweenStudsInternal), BraceAddPossiton.ToInterior, 0.05)]
    public void TheBracingCommandsPlaceOneBraceAcrossTheStudsFlushWithTheirFaceAndCutTheStudsItCrosses(string action, BraceAddPossiton position, double z)
    {
        Assert.Equal(Result.Succeeded, Run(action, _studs[0], _studs[3]));

        var brace = StoredBrace();
        Assert.True(brace.Continuous);
        Assert.Equal(position, brace.Position);
        Assert.Equal(_braceType.UniqueId, brace.Settings.TypeUID);
        var beam = Assert.Single(brace.GetAllBeams(_model.Document));
        Assert.Equal(_braceType.Id, beam.GetTypeId());
        // From the bottom of the first stud to the top of the second; its 0.1 width inside the layer's 0.8.
        Assert.True(LineOf(beam).GetEndPoint(0).IsAlmostEqualTo(new XYZ(0.075, 0.15, z)));
        Assert.True(LineOf(beam).GetEndPoint(1).IsAlmostEqualTo(new XYZ(6, 5.85, z)));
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
        Assert.All(beams, x => Assert.Equal(0.4, LineOf(x).GetEndPoint(0).Z, 6));
        Assert.True(LineOf(beams[0]).GetEndPoint(0).IsAlmostEqualTo(new XYZ(6, 0.15, 0.4)));
        Assert.Equal(new[] { _studs[2].Id, _studs[3].Id }, SolidSolidCutUtils.GetCuttingSolids(beams[0]).OrderBy(x => x.Value));
        Assert.Empty(StoredFrame().BracingGroupManager.Groups);
    }

    [Theory]
    [InlineData(nameof(cAddCornerBrace), 0.0)]
    [InlineData(nameof(cAddCornerBraceExternalSide), 0.25)]
    [InlineData(nameof(cAddCornerBraceInternalSide), -0.25)]
    public void TheCornerBraceCommandsRunFromTheTopOfTheNearerEndStudDownToTheBottomPlate(string action, double z)
    {
        Assert.Equal(Result.Succeeded, Run(action, _studs[4]));

        var beam = Assert.Single(StoredBrace().GetAllBeams(_model.Document));
        Assert.Equal(_cornerType.Id, beam.GetTypeId());
        // At 45 degrees over the joists' 5.7, its 0.3 width inside the layer where it is flush with a face.
        Assert.True(LineOf(beam).GetEndPoint(0).IsAlmostEqualTo(new XYZ(9.925, 5.85, 0.4 + z)));
        Assert.True(LineOf(beam).GetEndPoint(1).IsAlmostEqualTo(new XYZ(4.225, 0.15, 0.4 + z)));
        Assert.All(_studs.Skip(3), x => Assert.True(CutBy(x, beam)));
        Assert.False(CutBy(_studs[2], beam));
    }

    [Fact]
    public void ACancelledPickAddsNothing()
    {
        Assert.Equal(Result.Cancelled, Run(nameof(cAddBracingBetweenStuds), _studs[0]));

        Assert.Null(StoredFrame().BracingManager);
        Assert.Equal(StoredFrame().GetAllFrameBeams(_model.Document).Count, _model.Document.Elements.OfType<FamilyInstance>().Count());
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

        // What the dialog's OK runs, once it has taken the new type into the brace's settings.
        var frame = StoredFrame();
        var brace = Assert.Single(frame.BracingManager.Braces);
        var old = Assert.Single(brace.GetAllBeams(_model.Document));
        brace.Settings.TypeUID = _cornerType.UniqueId;
        InTransaction(() => FrameBracingService.Update(new FramingHost(_floor), frame, brace));

        var beam = Assert.Single(StoredBrace().GetAllBeams(_model.Document));
        Assert.Null(_model.Document.GetElement(old.Id));
        Assert.Equal(_cornerType.Id, beam.GetTypeId());
        Assert.Equal(0.65, LineOf(beam).GetEndPoint(0).Z, 6);
    }

    [Fact]
    public void TheDeleteBraceGroupCommandDeletesThePickedGroupWithItsMembersAndRefusesAPlacedBrace()
    {
        Run(nameof(cAddBracingBetweenStuds), _studs[3], _studs[5]);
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
        // A member of the group opens its settings in the configuration dialog, which is WPF and which Mono can't load.
        Assert.Contains(nameof(MainWindow), Assert.ThrowsAny<TypeLoadException>(() => Run(nameof(cModifyBraceGroup), group.GetAllBeams(_model.Document)[0])).Message);

        group.Settings.TypeUID = _cornerType.UniqueId;
        InTransaction(() => BraceGroupModifier.Rebuild(new FramingHost(_floor), frame, group));

        var beams = Assert.Single(StoredFrame().BracingGroupManager.Groups).GetAllBeams(_model.Document);
        Assert.Equal(2, beams.Count);
        Assert.All(beams, x => Assert.Equal(_cornerType.Id, x.GetTypeId()));
        Assert.Equal(new[] { _studs[0].Id, _studs[1].Id }, SolidSolidCutUtils.GetCuttingSolids(beams[0]).OrderBy(x => x.Value));
        Assert.Equal(2, _model.Document.Elements.OfType<FamilyInstance>().Count() - 8); // beside the frame's plates and joists
    }
}
