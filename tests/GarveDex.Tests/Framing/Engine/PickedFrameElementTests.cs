/*
 * Checks how WallStudSelectionManager.GetSingleFrameOrOpeningOrJoinFromStud classifies a picked
 * stud. A frame is persisted on a wall with an end segment, a T-join, an opening with a top
 * cripple and a plain stud group, each holding one of four linked studs. Each stud is then
 * selected alone and looked up. The result says whether the stud belongs to an opening, a join or
 * the frame itself, and the out values carry the opening UID or the join.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Enums;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class PickedFrameElementTests
{
    private readonly GarveDex.Tests.SortAndCope.CopingModel _model = new();

    /// <summary>
    /// Adds a vertical stud at x, from z 0 to 3, linked to the wall with an empty layer string.
    /// </summary>
    private FamilyInstance Stud(Wall wall, double x)
    {
        var beam = _model.Document.Add(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(new XYZ(x, 0, 0), new XYZ(x, 0, 3))) });
        using (new ModelChange(beam.Document))
            StudInfo.PersistOn(beam, wall.UniqueId, string.Empty);
        return beam;
    }

    /// <summary>
    /// A profile curve whose only beam has the element's UniqueId; this is how frame parts refer to
    /// model elements.
    /// </summary>
    private static ProfileCurve Beams(Element beam)
    {
        var curve = new ProfileCurve();
        curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam { UID = beam.UniqueId });
        return curve;
    }

    [Fact]
    public void APickedStudTellsWhetherItsOpeningItsJoinOrTheFrameIsChanged()
    {
        var wall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        // Studs at x 0, 3, 5 and 7 for the end, the T-join, the opening's cripple and the plain
        // stud.
        var (end, tStud, cripple, stud) = (Stud(wall, 0), Stud(wall, 3), Stud(wall, 5), Stud(wall, 7));
        using (new ModelChange(wall.Document))
            new TotalFrame
            {
                CommonWallFrameInfo = new CommonWallFrameInfo(),
                SideSegments = [new EndFrameSegment { UID = "end", ProfileCurve = Beams(end) }],
                TJoinsManger = { TJoins = [new TJoinInfo { CenterSegment = new VerticalFrameSegment { UID = "t", ProfileCurve = Beams(tStud) } }] },
                FrameOpenings = [new FrameOpening { OpeningInfo = new FrameOpeningInfo { OpeningUID = "window" }, TopCrippleStudsManager = new CrippleStudManager { Studs = [new VerticalFrameSegment { ProfileCurve = Beams(cripple) }] } }],
                VerticalSegmentGroups = [new VerticalFrameSegmentGroup { Segments = [new VerticalFrameSegment { UID = "stud", ProfileCurve = Beams(stud) }] }]
            }.PersistOn(new FramingHost(wall), new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });

        // Replaces the selection with the picked stud before each lookup, so each call sees only
        // one element.
        FrameType Pick(FamilyInstance picked, out string uid, out EndOrTSegment join)
        {
            _model.UiApp.ActiveUIDocument.Selection.SetElementIds([picked.Id]);
            return WallStudSelectionManager.GetSingleFrameOrOpeningOrJoinFromStud(_model.UiApp.ActiveUIDocument, out _, out uid, out _, out join);
        }

        // A cripple resolves to its opening's UID, and end and T-join studs resolve to joins
        // holding the matching segment. The plain stud resolves to the frame with no join.
        Assert.Equal(FrameType.Opening, Pick(cripple, out var openingUid, out _));
        Assert.Equal("window", openingUid);
        Assert.Equal(FrameType.Join, Pick(end, out _, out var endJoin));
        Assert.Equal("end", endJoin.EndSegment.UID);
        Assert.Equal(FrameType.Join, Pick(tStud, out _, out var tJoin));
        Assert.Equal("t", tJoin.TJoinInfo.CenterSegment.UID);
        Assert.Equal(FrameType.Frame, Pick(stud, out _, out var none));
        Assert.Null(none);
    }
}
