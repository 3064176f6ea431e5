using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class BraceGroupTests
{
    private readonly CopingModel _model = new CopingModel();
    private readonly Wall _wall;
    private readonly FamilyInstance[] _studs;
    private readonly FamilySymbol _braceType;

    /// <summary>A framed wall along X with 8 ft studs at 0, 2, 4, 6 and 8, and a brace type in the document.</summary>
    public BraceGroupTests()
    {
        var doc = _model.Document;
        _wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        _studs = new[] { 0.0, 2, 4, 6, 8 }.Select(x => _model.Member(new XYZ(x, 0, 0), new XYZ(x, 0, 8))).ToArray();
        _braceType = doc.Add(new FamilySymbol { Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming) });
    }

    private TotalFrame StoredFrame() => Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_wall));

    private Result AutoAddBraces(FamilyInstance first, FamilyInstance second, bool bridging = false)
    {
        var frame = new TotalFrame
        {
            CommonWallFrameInfo = new CommonWallFrameInfo { StartToEndDirection = new Revit.Extentions.Serialization.XYZ(XYZ.BasisX) },
            DefaultFrameInfo = new DefaultFrameInfo
            {
                DefaultVerticalStudsInfo = { TypeUID = _model.Document.GetElement(_studs[0].GetTypeId()).UniqueId },
                DefaultBracingGroupSettings = { TypeUID = _braceType.UniqueId, AddBridgingNogging = bridging, HorizontalType = { TypeUID = _braceType.UniqueId } }
            },
            VerticalSegmentGroups = [new VerticalFrameSegmentGroup { Segments = _studs.Select(Stud).ToList() }]
        };
        foreach (var stud in _studs) StudInfo.PersistOn(stud, _wall.UniqueId, string.Empty);
        frame.PersistOn(new FramingHost(_wall), new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
        _model.UiApp.ActiveUIDocument.Selection.AddPick(first.Id);
        _model.UiApp.ActiveUIDocument.Selection.AddPick(second.Id);

        var core = new Core { UiApp = _model.UiApp, Action = nameof(cAutoAddBracesBetweenTwo), TransactionName = nameof(cAutoAddBracesBetweenTwo) };
        core.StartProtected();
        return core.Result;
    }

    private static VerticalFrameSegment Stud(FamilyInstance beam)
    {
        var curve = new ProfileCurve();
        curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(beam, null));
        return new VerticalFrameSegment { UID = beam.UniqueId, ProfileCurve = curve };
    }

    private static Line LineOf(Element element) => (Line)((LocationCurve)element.Location).Curve;

    [Fact]
    public void TheAutoAddBracesCommandStoresABraceInEachBayBetweenTheTwoPickedStuds()
    {
        Assert.Equal(Result.Succeeded, AutoAddBraces(_studs[0], _studs[3]));

        var group = Assert.Single(StoredFrame().BracingGroupManager.Groups);
        var braces = group.GetAllBeams(_model.Document);
        Assert.Equal(3, braces.Count);
        Assert.Equal(_braceType.UniqueId, group.Settings.TypeUID);
        // One line from the bottom of the first stud to the top of the second, split at the studs between them.
        Assert.Equal(new[] { 0.0, 2, 4 }, braces.Select(x => LineOf(x).GetEndPoint(0).X).OrderBy(x => x).Select(x => System.Math.Round(x, 6)));
        var first = braces.Single(x => LineOf(x).GetEndPoint(0).X < 1);
        Assert.True(LineOf(first).GetEndPoint(0).IsAlmostEqualTo(XYZ.Zero));
        Assert.True(LineOf(first).GetEndPoint(1).IsAlmostEqualTo(new XYZ(2, 0, 8.0 / 3)));
        Assert.Equal(new[] { _studs[0].Id, _studs[1].Id }, SolidSolidCutUtils.GetCuttingSolids(first).OrderBy(x => x.Value));
        Assert.All(braces, x => Assert.Equal(_wall.UniqueId, StudInfo.GetStudInfoFromElement(x).HostUid));
    }

    [Fact]
    public void BridgingNoggingsSpanEachBayBetweenTheStudFacesAndAreCutByTheirBrace()
    {
        Assert.Equal(Result.Succeeded, AutoAddBraces(_studs[3], _studs[2], bridging: true));

        var item = Assert.Single(Assert.Single(StoredFrame().BracingGroupManager.Groups).Items);
        var beams = item.GetAllBeams(_model.Document);
        Assert.Equal(2, beams.Count);
        // The studs are 0.5 wide: the nogging runs from face to face at the brace's middle height.
        var nogging = LineOf(beams[1]);
        Assert.Equal(1.5, nogging.Length, 6);
        Assert.Equal(4.0, nogging.GetEndPoint(0).Z, 6);
        Assert.Equal(new[] { beams[0].Id }, SolidSolidCutUtils.GetCuttingSolids(beams[1]));
    }

    [Fact]
    public void PickingOneStudTwiceMakesNoBraceGroup()
    {
        AutoAddBraces(_studs[1], _studs[1]);

        Assert.Empty(StoredFrame().BracingGroupManager.Groups);
        Assert.Equal(_studs.Length, _model.Document.Elements.OfType<FamilyInstance>().Count());
    }

    [Fact]
    public void AFourSidedBoundaryRunsItsBracesFromTheBottomMemberToTheTopMember()
    {
        var bottom = _model.Member(new XYZ(-1, 0, 1), new XYZ(9, 0, 1));
        var top = _model.Member(new XYZ(-1, 0, 7), new XYZ(9, 0, 7));
        var host = new FramingHost(_wall);
        var boundary = new FourSidesBraceGroupBoundary(_studs[4], _studs[2], bottom, top);
        boundary.TrimSideBoundariesToTopBottom(host.Fv);
        var frame = new TotalFrame { VerticalSegmentGroups = [new VerticalFrameSegmentGroup { Segments = _studs.Select(Stud).ToList() }] };

        var group = BraceGroupUpdater.GetNeededBraceGroup(boundary, frame, host, new BraceGroupSettings());

        Assert.Equal(2, group.Items.Count);
        Assert.True(group.Items[0].ProfileCurve.GetStartPoint().IsAlmostEqualTo(new XYZ(8, 0, 1)));
        Assert.True(group.Items[1].ProfileCurve.GetEndPoint().IsAlmostEqualTo(new XYZ(4, 0, 7)));
    }
}
