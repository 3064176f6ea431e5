using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Frame;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using Xunit;

namespace GarveDex.Tests.Framing.Data;

/// <summary>
/// Unit tests of frame data with no command run. They cover end spacing arithmetic, a stored frame
/// feeding the dialog, which beams a frame owns by kind, frame width, default setup of nogging and
/// bracing managers, and helpers for end splits and opening settings. Curve builds a profile curve
/// in the XZ plane and attaches framing beams by UID, which is how a segment owns its beams.
/// </summary>
public class FrameStudLayoutTests
{
    /// <summary>
    /// Each UID becomes a FramingBeam on the curve, so predicates can look it up by that string.
    /// </summary>
    private static ProfileCurve Curve(double x0, double x1, double z0, double z1, params string[] beams)
    {
        var curve = new ProfileCurve(Line.CreateBound(new XYZ(x0, 0, z0), new XYZ(x1, 0, z1)));
        foreach (var uid in beams) curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam { UID = uid });
        return curve;
    }

    [Fact]
    public void TheFirstSpacingAtAFrameEndIsWhatTheLengthLeavesAfterWholeStudSpacings()
    {
        // 79 holds four whole spacings of 16 (64), which leaves 15.
        Assert.Equal(15, CommonFrameInfo.RecalculateDglrFromSpacing(79, 16, false, false), 6);
        // 80 holds five whole spacings and leaves 0. With the fourth argument true, the result is
        // a full 16.
        Assert.Equal(16, CommonFrameInfo.RecalculateDglrFromSpacing(80, 16, false, true), 6);
        // A length shorter than one spacing is kept as it is.
        Assert.Equal(12, CommonFrameInfo.RecalculateDglrFromSpacing(12, 16, false, false), 6);
        // A first spacing typed in that is bigger than the stud spacing stays only where the tool allows it.
        Assert.Equal(20, CommonFrameInfo.RecalculateDglrFromSpacing(20, 16, true, true), 6);
        // With the fourth argument false, 20 is cut back to its remainder: 20 − 16 = 4.
        Assert.Equal(4, CommonFrameInfo.RecalculateDglrFromSpacing(20, 16, true, false), 6);
        // With a non-zero remainder, the fourth argument changes nothing: 79 still gives 15.
        Assert.Equal(15, CommonFrameInfo.RecalculateDglrFromSpacing(79, 16, false, true), 6);
    }

    [Fact]
    public void AStoredFrameGivesTheDialogItsStudLayoutAndSideOffsets()
    {
        var doc = new Document();
        // A wall 10 long along X, to persist the frame on.
        var wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        var layer = new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame };
        // The nested initializer sets offsets on the existing DefaultWallCommonInfo rather than
        // replacing it.
        var defaults = new DefaultFrameInfo { DefaultWallCommonInfo = { LeftOffset = 0.25, RightOffset = 0.5 } };
        var frame = new TotalFrame
        {
            DefaultFrameInfo = defaults,
            CommonWallFrameInfo = new CommonWallFrameInfo { StudSpacingType = SpacingType.End, Spacing = 1.5, DGL1 = 0.75, DGR1 = 1.25, SameStartEndOffset = true }
        };
        // The frame is persisted on the wall's host for the given layer, inside a model change.
        using (new ModelChange(wall.Document))
            frame.PersistOn(new FramingHost(wall), layer);

        // Single: exactly one frame is read back from the wall.
        var stored = TotalFrameUtils.GetTotalFramesFromElement(wall).Single();
        var dialogDefaults = stored.GetDefaultFrameInfo();
        // Copies the stored stud layout from the common info into the dialog's vertical studs
        // info.
        stored.CopyCommonWallFrameInfoStudInfoToDefaultVerticalStudsInfo(dialogDefaults);

        Assert.Equal(0.25, stored.GetSideOffset(FrameSide.Left));
        Assert.Equal(0.5, stored.GetSideOffset(FrameSide.Right));
        Assert.Equal(SpacingType.End, dialogDefaults.DefaultVerticalStudsInfo.StudSpacingType);
        Assert.Equal(new[] { 1.5, 0.75, 1.25 }, new[] { dialogDefaults.DefaultVerticalStudsInfo.Spacing, dialogDefaults.DefaultVerticalStudsInfo.DGL1, dialogDefaults.DefaultVerticalStudsInfo.DGR1 });
        Assert.True(dialogDefaults.DefaultVerticalStudsInfo.SameStartEndOffset);
        // A frame without defaults reports a side offset of 0.
        Assert.Equal(0, new TotalFrame().GetSideOffset(FrameSide.Left));
    }

    [Fact]
    public void ABeamBelongsToTheFrameOnlyAsTheKindOfElementItIsThere()
    {
        var nogging = new NoggingsManager { Noggings = [new HorizontalFrameSegment { ProfileCurve = Curve(0, 1, 1, 1, "nogging") }] };
        var frame = new TotalFrame
        {
            VerticalSegmentGroups = [new VerticalFrameSegmentGroup { Segments = [new VerticalFrameSegment { ProfileCurve = Curve(1, 1, 0, 2, "stud") }] }],
            NoggingManagers = { Managers = [nogging] }
        };

        // The predicate is true only for a UID found in segments of the asked kind, so a nogging's
        // UID or an unknown UID gives false.
        var isStud = frame.GetBeamExistInFramePredicate(StudType.VerticalStud);
        Assert.True(isStud.Execute("stud"));
        Assert.False(isStud.Execute("nogging"));
        Assert.False(isStud.Execute("elsewhere"));
        Assert.True(frame.GetBeamExistInFramePredicate(StudType.NoggingStud).Execute("nogging"));
        Assert.True(nogging.GetBeamExistInFramePredicate().Execute("nogging"));
        Assert.False(nogging.GetBeamExistInFramePredicate().Execute("stud"));

        // A T-join is found through the stud of its centre segment.
        var tJoin = new TJoinInfo { CenterSegment = new VerticalFrameSegment { ProfileCurve = Curve(3, 3, 0, 2, "t-stud") } };
        frame.TJoinsManger.TJoins.Add(tJoin);
        Assert.Same(tJoin, frame.FindTJoinByStud("t-stud"));
        // A regular vertical stud belongs to no T-join.
        Assert.Null(frame.FindTJoinByStud("stud"));
    }

    [Fact]
    public void TheFrameWidthSpansItsEndStudsAndThePlatesOfItsProfiles()
    {
        var frame = new TotalFrame
        {
            CommonWallFrameInfo = new CommonWallFrameInfo { FrameV = FrameVectors.Create(XYZ.BasisY, XYZ.BasisX, XYZ.BasisZ) },
            SideSegments = [new EndFrameSegment { Side = FrameSide.Left, ProfileCurve = Curve(0.5, 0.5, 0, 2) }, new EndFrameSegment { Side = FrameSide.Right, ProfileCurve = Curve(7.5, 7.5, 0, 2) }],
            BottomLeftProfileSegmentGroup = { Segments = [new BottomProfileSegment { ProfileCurve = Curve(0, 8, 0, 0) }] }
        };

        // Side studs stand at X 0.5 and 7.5, and the bottom plate runs from 0 to 8. With the frame
        // given, the plate's length of 8 is the width.
        Assert.Equal(8, TotalFrameUtils.GetFrameWidth(null, frame.SideSegments, null, frame), 6);
        // Without profiles, only the end studs count: 7.5 − 0.5 = 7.
        Assert.Equal(7, TotalFrameUtils.GetFrameWidth(null, frame.SideSegments, null, new TotalFrame()), 6);
        // With no side segments at all the width is 0.
        Assert.Equal(0, TotalFrameUtils.GetFrameWidth(null, null, null, new TotalFrame()));
    }

    [Fact]
    public void NoggingRowsAndBracingTakeTheDefaultsOnlyWhereTheFrameHasNoneOrTheyAreApplied()
    {
        // Two default nogging rows, while the frame has only one placed nogging manager.
        var rows = new[] { new NoggingInfo(), new NoggingInfo() };
        var defaults = new DefaultFrameInfo { NoggingsConfiguration = { Noggings = [.. rows] }, VerticalFreeNoggingsConfiguration = { Noggings = [new NoggingInfo()] } };
        var placed = new NoggingsManager { Noggings = [new HorizontalFrameSegment()] };
        var ownBracing = new BracingInfo();
        var placedBraces = new BraceGroup { Settings = new BraceGroupSettings() };
        var frame = new TotalFrame { NoggingManagers = { Managers = [placed] }, BracingManager = new BracingManager { BracingSettings = ownBracing }, BracingGroupManager = { Groups = [placedBraces] } };

        // With the apply flag false, the placed manager stays first with settings that are not the
        // default row object. A second manager is added for the second row, using the row object
        // itself. The vertical free manager gets a copy.
        NoggingsManagerUtils.InitAllNoggingsManagers(null, frame, defaults, null, false);
        // The frame's own bracing settings are kept. The brace group manager had no settings, so
        // it takes the default group settings.
        frame.InitBracingManagerIfEmpty(defaults);
        frame.InitBracingGroupManagerIfEmpty(defaults);
        Assert.Same(placed, frame.NoggingManagers.Managers[0]);
        Assert.NotSame(rows[0], placed.Settings.Settings);
        Assert.Same(rows[1], frame.NoggingManagers.Managers[1].Settings.Settings);
        Assert.NotSame(defaults.VerticalFreeNoggingsConfiguration.Noggings[0], frame.VerticalFreeNoggingManager.Settings.Settings);
        Assert.Same(ownBracing, frame.BracingManager.BracingSettings);
        Assert.Same(defaults.DefaultBracingGroupSettings, frame.BracingGroupManager.Settings);

        // With the flag true, the placed manager now holds the first default row itself, and no
        // extra manager is added: the count stays 2.
        NoggingsManagerUtils.InitAllNoggingsManagers(null, frame, defaults, null, true);
        // Corner bracing and each placed brace group are set to the default objects themselves.
        frame.SetDefaultSettingsToBraceInstances(defaults);
        frame.SetDefaultSettingsToBraceGroupInstances(defaults);
        Assert.Same(rows[0], placed.Settings.Settings);
        Assert.Equal(2, frame.NoggingManagers.Managers.Count);
        Assert.Same(defaults.VerticalFreeNoggingsConfiguration.Noggings[0], frame.VerticalFreeNoggingManager.Settings.Settings);
        Assert.Same(defaults.DefaultCornerBracingInfo, frame.BracingManager.CornerBracingSettings);
        Assert.Same(defaults.DefaultBracingGroupSettings, placedBraces.Settings);
    }

    [Fact]
    public void AnEndIsUpdatedShortOnlyWhereNoPlateIsLengthenedAndAnOpeningSavesItsSettingsUnderANewName()
    {
        // One top plate and one bottom pad entry, both with the default lengthen distance of zero.
        var ends = new PlatesSplitInfo { TopPlate = [new FrameJoinSplitData()], BottomPad = [new FrameJoinSplitData()] };
        Assert.True(ends.LengthenIsZero());
        // A single non-zero lengthen in any list makes the check false.
        ends.BottomPad[0].LengthenDistance = 0.1;
        Assert.False(ends.LengthenIsZero());

        var opening = new FrameOpening { InitialConfigurationName = "Window", OpeningSettings = new FrameInfoOpeningConfig { ConfigurationName = "Window", GUID = "g" } };
        // MapToConfig returns settings under the new name with the same GUID. The opening's own
        // settings keep "Window", so the returned object is separate.
        var saved = opening.MapToConfig("Wide window");
        Assert.Equal(("Wide window", "g"), (saved.ConfigurationName, saved.GUID));
        Assert.Equal("Window", opening.OpeningSettings.ConfigurationName);
    }
}
