/*
 * Checks how a stud is measured against the plates of its frame. Plates builds a plate stack with
 * one definition item per width, and Segment wraps a bound line in a top or bottom profile segment
 * with a UID. The expected numbers therefore follow from plate widths, frame offsets and segment
 * heights. The tests cover the stud's insert line, finding the top segment above a point, cloning
 * an end segment, the free-end offset and the stud's cut length.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Frame;
using GarveDex.Revit.FramingExtensions4D.FramingJoins;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class VerticalFrameSegmentTests
{
    /// <summary>
    /// Each width becomes one join item with a count of 1 in the plate block, so Plates(0.5, 0.25)
    /// stands for a stack 0.75 deep in the tests below.
    /// </summary>
    private static PlateSettings Plates(params double[] widths)
    {
        var plates = new PlateSettings();
        foreach (var width in widths)
        {
            plates.Block.Definition.Items.Add(new CustomJoinItem
                { JoinItemDefinition = new JoinItemDefinition { Count = 1, Width = width } });
        }

        return plates;
    }

    /// <summary>
    /// T needs a parameterless constructor; the segment's curve is a bound line from start to end,
    /// which the tests later read back as a line.
    /// </summary>
    private static T Segment<T>(string uid, XYZ start, XYZ end) where T : ProfileSegment, new()
    {
        return new T { UID = uid, ProfileCurve = new ProfileCurve(Line.CreateBound(start, end)) };
    }

    [Fact]
    public void InsertLineRunsBetweenThePlatesLessTheFrameOffsetsAndPlateHeights()
    {
        var info = new DefaultFrameInfo { TopPlateSettings = Plates(0.5, 0.25), BottomPlateSettings = Plates(0.5) };
        info.DefaultWallOffsetsInfo.Offsets.TopOffset = 0.25;
        var frame = new TotalFrame { DefaultFrameInfo = info };
        var top = Segment<TopProfileSegment>("top", new XYZ(0, 0, 12), new XYZ(10, 0, 12));
        var bottom = Segment<BottomProfileSegment>("bottom", new XYZ(0, 0, -1), new XYZ(10, 0, -1));
        var stud = new VerticalFrameSegment(Line.CreateBound(new XYZ(4, 0, 0), new XYZ(4, 0, 10)), 1, FrameSide.Left);

        // Bottom end: the bottom segment at z -1 plus its 0.5 plate gives -0.5. Top end: the top
        // segment at z 12 less the 0.25 top offset and the 0.5 and 0.25 plates gives 11. The
        // stud's own z range of 0 to 10 sets neither end.
        var line = stud.GetInsertLine(stud.ProfileCurve.GetLine(), frame, top, bottom, null);

        Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(new XYZ(4, 0, -0.5)));
        Assert.True(line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(4, 0, 11)));
    }

    [Fact]
    public void StudPointFindsTheTopSegmentAboveItAmongTheLeftAndRightGroups()
    {
        var frame = new TotalFrame
        {
            CommonWallFrameInfo = new CommonWallFrameInfo
                { FrameV = FrameVectors.Create(XYZ.BasisY.Negate(), XYZ.BasisX, XYZ.BasisZ) }
        };
        frame.TopLeftProfileSegmentGroup.Segments.Add(
            Segment<TopProfileSegment>("rising", new XYZ(0, 0, 8), new XYZ(5, 0, 13)));
        frame.TopRightProfileSegmentGroup.Segments.Add(
            Segment<TopProfileSegment>("falling", new XYZ(5, 0, 13), new XYZ(10, 0, 8)));
        // The two segments sit in different groups and the helper is built from the whole frame,
        // so the lookup has to search both groups.
        var helper = ConnectsToTopBottomProfileHelper.GetFromFrame(frame);

        // At x 8 only the falling segment lies above. It drops from z 13 at x 5 to z 8 at x 10, so
        // three fifths of the way along gives z 10. At x 12 neither segment reaches, so the UID is
        // null.
        Assert.Equal("falling", helper.GetConnectedTopSegmentUid(new XYZ(8, 0, 0), out var point));
        Assert.True(point.IsAlmostEqualTo(new XYZ(8, 0, 10)));
        Assert.Null(helper.GetConnectedTopSegmentUid(new XYZ(12, 0, 0)));
    }

    [Fact]
    public void CloneOfATriangleEndTakesTheJoinConfigButKeepsItsOwnEndType()
    {
        var config = new RotatableConnectionBase();
        var source = new EndFrameSegment
        {
            UID = "old", JoinType = WallJoinType.L, EndType = FrameEndType._CustomJoin, ConnectionConfig = config,
            PreviousSheathingState = true, ProfileCurve = new ProfileCurve()
        };
        var triangle = new EndFrameSegment
            { UID = "new", JoinType = WallJoinType.L, EndType = FrameEndType._1Y0X, ProfileCurve = new ProfileCurve() };

        // The clone takes the UID, the same connection config instance and the sheathing state
        // from the source, but keeps the _1Y0X end type of the segment it is called on.
        var clone = triangle.CloneWithUID(source);

        Assert.Equal("old", clone.UID);
        Assert.Same(config, clone.ConnectionConfig);
        Assert.Equal(FrameEndType._1Y0X, clone.EndType);
        Assert.True(clone.PreviousSheathingState);
    }

    [Fact]
    public void FrameEndOffsetIsHalfTheWidthOfTheFreeEndConnectionOfTheFrameInfo()
    {
        var info = new DefaultFrameInfo();
        info.DefaultWallFrame.FConnectionConfig.CustomConnection.Definition.Items.Add(new CustomJoinItem
            { JoinItemDefinition = new JoinItemDefinition { Count = 2, Width = 0.25 } });

        // Two items of width 0.25 make 0.5, and half of that is 0.25; a frame info with no items
        // in its connection gives 0.
        Assert.Equal(0.25, info.DefaultWallFrame.GetSideFamilySymbolOffset(WallJoinType.F, null, null, new TotalFrame()));
        Assert.Equal(0, new DefaultWallFrameInfo().GetSideFamilySymbolOffset(WallJoinType.F, null, null, new TotalFrame()));
    }

    [Fact]
    public void CutLengthLosesHalfTheFlangeOfTheLastPlateOnlyWherePlatesArePlaced()
    {
        var doc = new Document();
        var plate = doc.Add(new FamilyInstance());
        var frame = new TotalFrame
            { DefaultFrameInfo = new DefaultFrameInfo { TopPlateSettings = Plates(0.5, 0.25), BottomPlateSettings = Plates(0.5) } };
        var top = Segment<TopProfileSegment>("top", new XYZ(0, 0, 12), new XYZ(10, 0, 12));
        // The top segment's beam is an instance held by the document, while the bottom one names a
        // UID the document doesn't hold.
        top.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(plate, plate.UniqueId));
        var bottom = Segment<BottomProfileSegment>("bottom", new XYZ(0, 0, 0), new XYZ(10, 0, 0));
        bottom.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam { UID = "deleted" });
        frame.TopLeftProfileSegmentGroup.Segments.Add(top);
        frame.BottomLeftProfileSegmentGroup.Segments.Add(bottom);
        var stud = new VerticalFrameSegment { TopUID = "top", BottomUID = "bottom" };

        // Only the top plates count here. Half of 0.25, the last top plate's width, comes off 100
        // to leave 99.875; the bottom beam isn't found, so the bottom plate takes nothing off.
        Assert.Equal(99.875, stud.GetCutLength(100, frame, doc), 9);
    }
}
