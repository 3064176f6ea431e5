/*
 * Builds a framed-floor model with the configurations and layer links it needs, then frames floors
 * and walls through commands run by Core or through MultiHostFramingService, and checks where each
 * member lands. Configurations are persisted by name, and the links of every host type are written
 * together to one XML file, with the product's application-data setting pointed at a fresh temp
 * folder for each instance. Dispose clears that setting, drops the cached configuration repository
 * and deletes the folder. FrameModifyCommandTests builds an instance of this class and drives its
 * internal helpers and fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FloorPlus.Commands.Frame;
using GarveDex.Revit.FloorPlus.Commands.IdenticalHosts;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.SerializationUtils;
using Xunit;
using CacheManager = GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache.CacheManager;

namespace GarveDex.Tests.Framing.Engine;

/// <summary>
/// A floor 10 x 6 with a nailer layer (linked to the configuration "Nailer") over its core layer (linked to "Floor":
/// joists 0.15 wide, 2 apart).
/// </summary>
public class FrameLayersTests : IDisposable
{
    /// <summary>
    /// This field and the other internal members are also used by FrameModifyCommandTests.
    /// </summary>
    internal readonly CopingModel _model = new();
    /// <summary>
    /// A random name under the temp path, so each instance has its own folder.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    internal readonly FamilySymbol _joist;
    internal readonly Floor _floor;

    public FrameLayersTests()
    {
        var doc = _model.Document;
        // Set before any configuration or link is written below; the cached repository is then
        // dropped so nothing cached by an earlier instance is used.
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", _folder);
        CacheManager.Remove<WallPlusConfigRepository>();
        _joist = doc.Add(new FamilySymbol { Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming) });
        // A "b" of 0.15 on the joist type; the configurations also set Width 0.15, and positions
        // in the tests sit half of it, 0.075, in from edges and faces.
        _joist.AddParameter(new Parameter(new InternalDefinition("b"), StorageType.Double, 0.15));
        var type = doc.Add(new FloorType());
        using (new ModelChange(doc))
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
            {
                new(0.1, MaterialFunctionAssignment.None, ElementId.InvalidElementId),
                new(0.8, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId)
            }));
        _floor = NewFloor(type, 0);

        // Both configurations use the same joist type; "Nailer" is of kind WoodNailer, "Floor" of
        // kind Wood.
        Configuration("Floor", ConfigurationType.Wood, _joist.UniqueId);
        Configuration("Nailer", ConfigurationType.WoodNailer, _joist.UniqueId);
        // Layer 0, the 0.1 layer, is linked as Nailer to "Nailer"; layer 1, the 0.8 structure
        // layer, is linked as Frame to "Floor".
        Link(type, (FrameLayerType.Nailer, "Nailer"), (FrameLayerType.Frame, "Floor"));
    }

    /// <summary>
    /// Adds a floor of the given type whose 6 deep outline starts at x and runs length along X,
    /// extruded 0.9. Floors at x 20 or 40 have the same size as _floor; a length of 8 makes one
    /// that differs.
    /// </summary>
    internal Floor NewFloor(FloorType type, double x, double length = 10)
    {
        var floor = new Floor { Category = Category.GetCategory(_model.Document, BuiltInCategory.OST_Floors) };
        floor.SetTypeId(type.Id);
        var corners = new[] { new XYZ(x, 0, 0), new XYZ(x + length, 0, 0), new XYZ(x + length, 6, 0), new XYZ(x, 6, 0) };
        floor.Geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(
            new[] { CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList()) }, XYZ.BasisZ, 0.9));
        return _model.Document.Add(floor);
    }

    /// <summary>
    /// Every link written so far, in order; the links file is rewritten whole from this list on
    /// each Link call.
    /// </summary>
    private readonly List<HostObjectAttrbutesAndLayerInfo> _links = new();

    /// <summary>
    /// Links the type's layers in order to a layer kind and a configuration name; layers beyond the
    /// tuples given keep their defaults.
    /// </summary>
    private void Link(HostObjAttributes type, params (FrameLayerType Kind, string Configuration)[] layers)
    {
        var links = new HostObjectAttrbutesAndLayerInfo(type);
        for (var i = 0; i < layers.Length; i++)
            (links.LayerInfo[i].FramingLayerType, links.LayerInfo[i].ConfigurationName) = layers[i];
        _links.Add(links);
        // The file is overwritten each time, so keeping every earlier link in _links is what keeps
        // the floor type linked when FrameWall links a wall type afterwards.
        File.WriteAllText(HostObjectAttrbutesAndLayerInfo.GetLinksPath(), Serializer.SerializeXml(_links));
    }

    /// <summary>
    /// Writes a wood-like configuration under name; tests call it again with "Floor" to replace the
    /// one the constructor wrote.
    /// </summary>
    internal static void Configuration(string name, ConfigurationType kind, string typeUid, Action<FrameConfigurationInfo> more = null)
    {
        var config = new FrameConfigurationInfo();
        config.DefaultCommonFramingSettings.ConfigType = kind;
        config.DefaultCommonFramingSettings.TypeUID = typeUid;
        config.DefaultCommonFramingSettings.Width = 0.15;
        config.DefaultVerticalStudsInfo.Spacing = 2;
        // Lets the first and last spaces exceed the stud spacing;
        // FramingAFloorGivesItsLayerPlatesAndJoistsAtTheSpacingStoredOnTheFloor checks that this
        // flag reaches the frame.
        config.DefaultWallFrame.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing = true;
        // Runs after the defaults above, so a caller's changes override them, and before Persist,
        // so they are saved too.
        more?.Invoke(config);
        config.Persist(name);
    }

    /// <summary>
    /// Undoes the constructor and Run: drops dialog answers a test left unused, clears the folder
    /// setting, drops the cached repository and deletes the temp folder with its contents.
    /// </summary>
    public void Dispose()
    {
        TaskDialog.Answers.Clear();
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
        CacheManager.Remove<WallPlusConfigRepository>();
        if (Directory.Exists(_folder))
            Directory.Delete(_folder, true);
    }

    internal Result Run(string action, params TaskDialogResult[] answers)
    {
        // Each answer is taken, in order, by the next task dialog the command shows; answers left
        // over are cleared in Dispose.
        foreach (var answer in answers) TaskDialog.Answers.Enqueue(answer);
        // The command always runs with _floor alone selected, whatever was selected before.
        _model.Select(_floor);
        var core = new Core { UiApp = _model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core.Result;
    }

    /// <summary>
    /// Start point of a placed member's location line; all position assertions read it.
    /// </summary>
    private XYZ Start(FramingBeam beam) => ((LocationCurve)beam.GetBeam(_model.Document).Location).Curve.GetEndPoint(0);

    /// <summary>
    /// X of the start of each segment's single beam, rounded to 3 decimals so it compares with
    /// plain values.
    /// </summary>
    private double[] Xs(IEnumerable<VerticalFrameSegment> studs) =>
        studs.Select(x => Math.Round(Start(x.ProfileCurve.FramingBeamsMngr.FramingBeams.Single()).X, 3)).ToArray();

    [Fact]
    public void FramingAFloorGivesItsLayerPlatesAndJoistsAtTheSpacingStoredOnTheFloor()
    {
        Assert.Equal(Result.Succeeded, Run(nameof(cFrameWall)));

        var frame = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_floor));
        // Each member stores the frame's layer Number as its FrameUid.
        Assert.Equal(frame.LayerInfo.Number.ToString(), StudInfo.GetStudInfoFromElement(frame.GetAllFrameBeams(_model.Document)[0]).FrameUid);
        Assert.Equal((1, FrameLayerType.Frame), (frame.LayerInfo.MainLayer.LayerIndex, frame.LayerInfo.MainLayer.FramingLayerType));
        // End joists stand half the 0.15 width inside the floor's ends at 0 and 10: 0.075 and
        // 9.925.
        Assert.Equal(new[] { 0.075, 9.925 }, Xs(frame.SideSegments));
        // Spacing 2 across 10 gives inner joists at 2, 4, 6 and 8; nothing is laid at 0 or 10,
        // where the end joists stand.
        Assert.Equal(new[] { 2.0, 4, 6, 8 }, Xs(frame.VerticalSegmentGroups.Single().Segments));
        Assert.Equal(2, frame.CommonWallFrameInfo.Spacing);
        Assert.True(frame.CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing);
        var bottomPlate = Assert.Single(frame.BottomLeftProfileSegmentGroup.Segments.Single().ProfileCurve.FramingBeamsMngr.FramingBeams);
        Assert.Single(frame.TopLeftProfileSegmentGroup.Segments.Single().ProfileCurve.FramingBeamsMngr.FramingBeams);
        var elements = frame.GetAllFrameBeams(_model.Document);
        // 8 members: 4 inner joists, 2 end joists and the two plates.
        Assert.Equal(8, elements.Count);
        Assert.All(elements, x => Assert.Equal(_joist.Id, x.GetTypeId()));
        // The bottom plate starts at x 0, at y 0.075, half its width in from the edge, and at z
        // 0.4, half the 0.8 structure layer.
        Assert.True(new XYZ(0, 0.075, 0.4).IsAlmostEqualTo(Start(bottomPlate)));
    }

    [Theory]
    [InlineData(nameof(cFrameWallEnds), new[] { 1 })]
    [InlineData(nameof(cFrameNailerLayers), new[] { 0 })]
    [InlineData(nameof(cFrameSidingLayers), new int[0])]
    [InlineData(nameof(cAddSecondaryFrame), new int[0])]
    [InlineData(nameof(Revit.FloorPlus.Commands.Frame.cFrameAllLayers), new[] { 0, 1 })]
    [InlineData(nameof(Revit.FloorPlus.Commands.Frame.cFrameAllAditionalLayers), new[] { 0 })]
    public void EachFramingCommandFramesTheLayersOfItsKinds(string action, int[] framedLayers)
    {
        // The result is not checked, only which layers end up with a frame.
        Run(action);

        // Indexes are sorted, so the order the frames are stored in does not matter; layer 0 is
        // the Nailer layer and 1 the Frame layer.
        Assert.Equal(framedLayers, TotalFrameUtils.GetTotalFramesFromElement(_floor).Select(x => x.LayerInfo.MainLayer.LayerIndex).OrderBy(x => x));
    }

    [Fact]
    public void AFramedLayerIsUpdatedOrFramedAnewAsTheUserChooses()
    {
        Run(nameof(cFrameWall));
        var first = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_floor)).GetAllFrameBeams(_model.Document).Select(x => x.Id).ToList();

        // Cancel and CommandLink1 both leave the very same member ids, so the existing frame is
        // kept as it was.
        Run(nameof(cFrameWall), TaskDialogResult.Cancel);
        Assert.Equal(first, Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_floor)).GetAllFrameBeams(_model.Document).Select(x => x.Id));
        Run(nameof(cFrameWall), TaskDialogResult.CommandLink1);
        Assert.Equal(first, Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_floor)).GetAllFrameBeams(_model.Document).Select(x => x.Id));

        // CommandLink2 deletes the old members and frames the layer anew: again 8 members, and
        // none of the old ids is left in the document.
        Assert.Equal(Result.Succeeded, Run(nameof(cFrameWall), TaskDialogResult.CommandLink2));
        var anew = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_floor)).GetAllFrameBeams(_model.Document);
        Assert.Equal(8, anew.Count);
        Assert.All(first, x => Assert.Null(_model.Document.GetElement(x)));
    }

    [Fact]
    public void ALayerWhoseTypeTheDocumentLacksIsNotFramedAndTheUserMayStop()
    {
        // Points "Floor" at a type UniqueId the document lacks, replacing the one the constructor
        // wrote.
        Configuration("Floor", ConfigurationType.Wood, "missing");

        // Answering No when told the layer can't be framed stops the command with Cancelled, and
        // nothing at all is placed.
        Assert.Equal(Result.Cancelled, Run(nameof(cFrameWall), TaskDialogResult.No));

        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(_floor));
        Assert.Empty(_model.Document.Elements.OfType<FamilyInstance>());
    }

    [Fact]
    public void FramingSimilarFloorsCopiesTheFramesToTheFloorOfTheSameTypeAndSize()
    {
        var type = (FloorType)_model.Document.GetElement(_floor.GetTypeId());
        // A floor of the same type and size at 20, and one at 40 only 8 long, which must not be
        // copied to.
        var similar = NewFloor(type, 20);
        NewFloor(type, 40, 8);

        Assert.Equal(Result.Succeeded, Run(nameof(cFrameSimilarAllLayers)));

        var source = TotalFrameUtils.GetTotalFramesFromElement(_floor);
        var copies = TotalFrameUtils.GetTotalFramesFromElement(similar);
        Assert.Equal(new[] { 0, 1 }, copies.Select(x => x.LayerInfo.MainLayer.LayerIndex).OrderBy(x => x));
        var joists = Xs(copies.Single(x => x.LayerInfo.MainLayer.LayerIndex == 1).VerticalSegmentGroups.Single().Segments);
        // The copy's joists are shifted by that floor's offset of 20: 22 to 28.
        Assert.Equal(new[] { 22.0, 24, 26, 28 }, joists);
        // The copies hold as many members in total as the source frames.
        Assert.Equal(source.Sum(x => x.GetAllFrameBeams(_model.Document).Count), copies.Sum(x => x.GetAllFrameBeams(_model.Document).Count));
        // 32 = 16 members on _floor and 16 on the copy, each with two layers of 8; the 8 long
        // floor has none.
        Assert.Equal(32, _model.Document.Elements.OfType<FamilyInstance>().Count());
    }

    /// <summary>A window of the floor, 2 x 2 from (x, 2).</summary>
    internal FamilyInstance Window(Floor floor, double x)
    {
        var insert = new FamilyInstance { Host = floor, Category = Category.GetCategory(_model.Document, BuiltInCategory.OST_Windows) };
        var corners = new[] { new XYZ(x, 2, 0), new XYZ(x + 2, 2, 0), new XYZ(x + 2, 4, 0), new XYZ(x, 4, 0) };
        insert.Geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(
            new[] { CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList()) }, XYZ.BasisZ, 0.9));
        return _model.Document.Add(insert);
    }

    [Fact]
    public void FramingSimilarFloorsCopiesOnlyToTheFloorWithItsWindowAtTheSamePlaceAndNamesThatWindow()
    {
        var type = (FloorType)_model.Document.GetElement(_floor.GetTypeId());
        var moved = NewFloor(type, 20);
        var same = NewFloor(type, 40);
        // Each window's offset from its floor's start: 3 on _floor, 5 on moved, 3 on same, so only
        // same matches the source.
        Window(_floor, 3);
        Window(moved, 25);
        var window = Window(same, 43);

        Assert.Equal(Result.Succeeded, Run(nameof(cFrameSimilarAllLayers)));

        // The floor whose window sits elsewhere gets no frames at all.
        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(moved));
        // The copy's opening is keyed to same's own window, not to the source floor's window.
        Assert.Contains(TotalFrameUtils.GetTotalFramesFromElement(same), x => FrameOpeningUtils.FindOpening(x, window.UniqueId) != null);
    }

    /// <summary>A wall 10 long and 8 high along Y, its core layer 0.5 wide linked to the configuration "Wall", framed.</summary>
    internal TotalFrame FrameWall(Action<FrameConfigurationInfo> configure, Action<Wall> fill = null)
    {
        // The "Wall" configuration gets configure's changes before it is persisted; the outer 0.1
        // layer is linked as Sheeting with no configuration.
        var doc = _model.Document;
        var type = doc.Add(new WallType());
        using (new ModelChange(doc))
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
            {
                new(0.1, MaterialFunctionAssignment.None, ElementId.InvalidElementId),
                new(0.5, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId)
            }));
        Configuration("Wall", ConfigurationType.Wood, _joist.UniqueId, configure);
        // Link appends to _links, so the floor type's links stay in the rewritten file.
        Link(type, (FrameLayerType.Sheeting, null), (FrameLayerType.Frame, "Wall"));
        var wall = new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(0, 10, 0))) };
        wall.SetTypeId(type.Id);
        wall.AddParameter(new Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM, StorageType.Double, 8.0));
        doc.Add(wall);
        // Inserts added by fill exist before framing, so the frame is laid around them.
        fill?.Invoke(wall);
        // The framing tool kind is global state; it is WallFrame only for this call and is
        // restored in finally, even if framing throws, so later runs see the earlier value.
        var tool = GLOBAL_STATE.FRAME_HOST_TYPE;
        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
        try
        {
            using (new ModelChange(doc))
                new MultiHostFramingService(_model.UiApp.ActiveUIDocument).FrameHostObjects(new List<FramingHost> { new(wall) }, FrameLayerType.Frame);
        }
        finally
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = tool;
        }

        // A single frame for the wall, the one of its Frame layer.
        return Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(wall));
    }

    [Fact]
    public void AWallsLayerIsFramedAlongItsLineInTheLayerFromItsSideOffsetAndFirstStudsOffsetWithTheBlocksPlates()
    {
        // LeftOffset 0.5 plus the first stud offset DGL1 of 1.2 puts the first stud at 1.7, then
        // one every 2: 3.7, 5.7, 7.7 and 9.7.
        var frame = FrameWall(config =>
        {
            config.DefaultVerticalStudsInfo.DGL1 = 1.2;
            config.DefaultWallCommonInfo.LeftOffset = 0.5;
            config.TopPlateSettings.Block.Definition.Items.Add(new CustomJoinItem { JoinItemDefinition = new JoinItemDefinition { Count = 2, Width = 0.2 } });
        });

        var studs = frame.VerticalSegmentGroups.Single().Segments.Select(x => Start(x.ProfileCurve.FramingBeamsMngr.FramingBeams.Single())).ToList();
        Assert.Equal(new[] { 1.7, 3.7, 5.7, 7.7, 9.7 }, studs.Select(p => Math.Round(p.Y, 3)));
        // Every stud starts at z 0.15, the top of the 0.15 bottom plate, and at x 0.05, the middle
        // of the 0.5 layer in the 0.6 wall whose faces lie at -0.3 and 0.3.
        Assert.All(studs, p => Assert.True(new XYZ(0.05, p.Y, 0.15).IsAlmostEqualTo(p)));
        // The top plate segment carries two beams 0.2 apart, as the block item's Count 2 and Width
        // 0.2 give: their lines lie 0.1 and 0.3 below the top at 8.
        Assert.Equal(new[] { 7.9, 7.7 }, frame.TopLeftProfileSegmentGroup.Segments.Single().ProfileCurve.FramingBeamsMngr.FramingBeams.Select(x => Math.Round(Start(x).Z, 3)));
    }

    /// <summary>A door or window of the wall, 3 wide from 3.5 along it, from <paramref name="bottom"/> up to 6.</summary>
    internal FamilyInstance Insert(Wall wall, BuiltInCategory category, double bottom)
    {
        var insert = new FamilyInstance { Host = wall, Category = Category.GetCategory(_model.Document, category) };
        var corners = new[] { new XYZ(-0.3, 3.5, bottom), new XYZ(0.3, 3.5, bottom), new XYZ(0.3, 6.5, bottom), new XYZ(-0.3, 6.5, bottom) };
        insert.Geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(
            new[] { CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList()) }, XYZ.BasisZ, 6 - bottom));
        return _model.Document.Add(insert);
    }

    [Fact]
    public void AWindowKeepsTheStudsOutOfItsSpanAndIsStoredWithItsHeaderSillAndCripples()
    {
        FamilyInstance window = null;
        var frame = FrameWall(AlignCripples, wall => window = Insert(wall, BuiltInCategory.OST_Windows, 3));

        // Studs at 4 and 6 fall in the window's 3.5 to 6.5 span and are dropped; studs stand
        // against its sides at 3.5 - 0.075 and 6.5 + 0.075, with the others at 2 and 8.
        Assert.Equal(new[] { 2.0, 3.425, 6.575, 8 }, frame.VerticalSegmentGroups.Single().Segments.Select(x => Math.Round(Start(x.ProfileCurve.FramingBeamsMngr.FramingBeams.Single()).Y, 3)));
        var opening = FrameOpeningUtils.FindOpening(frame, window.UniqueId);
        var header = Start(opening.HeaderFrame.ProfileCurve.FramingBeamsMngr.FramingBeams.Single());
        Assert.True(new XYZ(0.05, 3.5, 6.075).IsAlmostEqualTo(header));
        Assert.Equal(2.925, Math.Round(Start(opening.SillFrame.ProfileCurve.FramingBeamsMngr.FramingBeams.Single()).Z, 3));
        // With AlignCripples the top cripples stand where the dropped studs at 4 and 6 would have
        // been.
        Assert.Equal(new[] { 4.0, 6 }, opening.TopCrippleStudsManager.Studs.Select(x => Math.Round(Start(x.ProfileCurve.FramingBeamsMngr.FramingBeams.Single()).Y, 3)));
        Assert.Equal(2, opening.BottomCrippleStudsManager.Studs.Count);
        var cripple = opening.TopCrippleStudsManager.Studs[0].ProfileCurve.FramingBeamsMngr.FramingBeams.Single();
        // A cripple's beam UID leads back to the same opening object.
        Assert.Same(opening, FrameOpeningUtils.FindOpeningByBeamUid(frame, cripple.UID));
    }

    [Fact]
    public void TheConfiguredNoggingRowsAreFramedAcrossTheBaysLongOrShortAndKeptOutOfTheWindowAtItsHeight()
    {
        // Three rows: two from the bottom at offset 1 spaced 3; one short row 0.5 down from the
        // top; and one with InsertNoggings left off.
        var frame = FrameWall(config => config.NoggingsConfiguration.Noggings.AddRange(new[]
        {
            new NoggingInfo { InsertNoggings = true, Array1 = new ArrayNoggings(ArrayFromTopBottom.FromBottom) { Number = 2, Offset = 1, Spacing = 3 } },
            new NoggingInfo { InsertNoggings = true, UseShortNoggings = true, Array1 = new ArrayNoggings(ArrayFromTopBottom.FromTop) { Number = 1, Offset = 0.5 } },
            new NoggingInfo { Array1 = new ArrayNoggings(ArrayFromTopBottom.FromBottom) }
        }), wall => Insert(wall, BuiltInCategory.OST_Windows, 3));

        (double, double, double)[] Noggings(NoggingsManager row) => row.Noggings.Select(x => ((LocationCurve)x.ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(_model.Document).Location).Curve)
            .Select(x => (Math.Round(x.GetEndPoint(0).Y, 3), Math.Round(x.GetEndPoint(1).Y, 3), Math.Round(x.GetEndPoint(0).Z, 3))).ToArray();
        var rows = frame.NoggingManagers.Managers;
        // Row 0's first nogging at 1.15 (plate top 0.15 plus 1) spans the end studs' inner faces
        // 0.15 to 9.85; its second, 3 higher at 4.15, crosses the window's 3 to 6 height and is
        // split at the side studs' faces 3.35 and 6.65.
        Assert.Equal(new[] { (0.15, 9.85, 1.15), (0.15, 3.35, 4.15), (6.65, 9.85, 4.15) }, Noggings(rows[0]));
        // The short row gets one nogging per bay, each from the face of the stud on its left:
        // 0.075, 2, 3.425, 6.575 and 8, each plus 0.075. The row is above the window, so the bay
        // from 3.5 is not cut.
        Assert.Equal(new[] { 0.15, 2.075, 3.5, 6.65, 8.075 }, Noggings(rows[1]).Select(x => x.Item1));
        // The row with InsertNoggings off is kept as a manager but holds no nogging.
        Assert.Empty(rows[2].Noggings);
        // 7.35 is 0.5 below the top plate's underside at 7.85, the short row's height; a member
        // found there maps back to rows[1].
        Assert.Same(rows[1], frame.GetNoggingManagerByBeam(frame.GetAllFrameBeams(_model.Document).First(x => Math.Abs(((LocationCurve)x.Location).Curve.GetEndPoint(0).Z - 7.35) < 0.001)));
    }

    [Fact]
    public void ADoorDownToTheFloorGetsNoSillNorCripplesBelow()
    {
        FamilyInstance door = null;
        var frame = FrameWall(AlignCripples, wall => door = Insert(wall, BuiltInCategory.OST_Doors, 0));

        var opening = FrameOpeningUtils.FindOpening(frame, door.UniqueId);
        // A door from 0 leaves no room below it: its sill is null, and its bottom cripples manager
        // is null rather than empty.
        Assert.Null(opening.SillFrame);
        Assert.Null(opening.BottomCrippleStudsManager);
        Assert.Equal(2, opening.TopCrippleStudsManager.Studs.Count);
    }

    [Fact]
    public void CopingAFrameCutsEachStudWithThePlatesAboveAndBelowIt()
    {
        // A null configure keeps the configuration's defaults.
        var frame = FrameWall(null);

        using (new ModelChange(_model.Document))
            frame.CopeBeamsBetweenTopAndBottom(_model.Document);

        var plates = new[] { frame.TopLeftProfileSegmentGroup.Segments.Single(), (ProfileSegment)frame.BottomLeftProfileSegmentGroup.Segments.Single() }
            .Select(x => x.ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(_model.Document).Id);
        var studs = frame.GetVerticalSegmentsSortedFromStart(_model.Document).Select(x => x.ProfileCurve.FramingBeamsMngr.FramingBeams.Single().GetBeam(_model.Document)).ToList();
        // 6 studs: the ends at 0 and 10 and the studs at 2, 4, 6 and 8.
        Assert.Equal(6, studs.Count);
        // Each stud's cutting solids are exactly the top and the bottom plate, compared in that
        // order.
        Assert.All(studs, x => Assert.Equal(plates, SolidSolidCutUtils.GetCuttingSolids(x)));
    }

    [Fact]
    public void ALayerLinkedToNoConfigurationIsLeftAndTheOthersFramedUnlessTheUserCancels()
    {
        // Clears the list so the file is rewritten with the floor type's nailer layer linked to a
        // name that has no configuration.
        _links.Clear();
        Link((FloorType)_model.Document.GetElement(_floor.GetTypeId()), (FrameLayerType.Nailer, "Missing"), (FrameLayerType.Frame, "Floor"));

        // Cancel at the warning stops before any layer is framed; Ok then frames layer 1 alone.
        Run(nameof(cFrameAllLayers), TaskDialogResult.Cancel);
        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(_floor));

        Run(nameof(cFrameAllLayers), TaskDialogResult.Ok);
        Assert.Equal(1, Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_floor)).LayerInfo.MainLayer.LayerIndex);
    }

    [Fact]
    public void AFloorInAGroupIsFramedOnlyWhereTheUserConfirms()
    {
        // Putting the floor in a group makes the command ask first: No leaves it unframed, Yes
        // frames it.
        _floor.GroupId = _model.Document.Add(new Group()).Id;

        Run(nameof(cFrameWall), TaskDialogResult.No);
        Assert.Empty(TotalFrameUtils.GetTotalFramesFromElement(_floor));

        Run(nameof(cFrameWall), TaskDialogResult.Yes);
        Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_floor));
    }

    [Fact]
    public void ChangingAFrameToDefaultLaysItAgainWithTheSpacingAndTypeItsLayerIsLinkedToNow()
    {
        Run(nameof(cFrameWall));
        var joist = _model.Document.Add(new FamilySymbol { Category = Category.GetCategory(_model.Document, BuiltInCategory.OST_StructuralFraming) });
        // A new joist type and spacing 3 replace "Floor"; the cache is dropped next so the command
        // reads the replaced configuration.
        Configuration("Floor", ConfigurationType.Wood, joist.UniqueId, c => c.DefaultVerticalStudsInfo.Spacing = 3);
        CacheManager.Remove<WallPlusConfigRepository>();

        Assert.Equal(Result.Succeeded, Run(nameof(cChangeToDefaultWallFraming)));

        var frame = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_floor));
        Assert.Equal(3, frame.CommonWallFrameInfo.Spacing);
        // Spacing 3 over 10 gives 3, 6 and 9.
        Assert.Equal(new[] { 3.0, 6, 9 }, Xs(frame.VerticalSegmentGroups.Single().Segments));
        // 7 = 3 joists, 2 end joists and 2 rims, all of the new type; no member of the first joist
        // type is left.
        Assert.Equal(7, _model.Document.Elements.OfType<FamilyInstance>().Count());
        Assert.All(_model.Document.Elements.OfType<FamilyInstance>(), x => Assert.Equal(joist.Id, x.GetTypeId()));
    }

    /// <summary>
    /// Turns on aligning the cripples with the studs; passed as FrameWall's configure.
    /// </summary>
    private static void AlignCripples(FrameConfigurationInfo config) => config.DefaultWallFrame.ToolsSettings.AutoAllignCripplesWithStuds = true;

    [Fact]
    public void CripplesNotAlignedWithStudsStandAtTheSpacingFromTheOpeningsSide()
    {
        FamilyInstance window = null;
        var frame = FrameWall(null, wall => window = Insert(wall, BuiltInCategory.OST_Windows, 3));

        var opening = FrameOpeningUtils.FindOpening(frame, window.UniqueId);
        // Without alignment the single top cripple stands one spacing of 2 from the window's side
        // at 3.5, at 5.5; the next one, at 7.5, would be past the side at 6.5.
        Assert.Equal(new[] { 5.5 }, opening.TopCrippleStudsManager.Studs.Select(x => Math.Round(Start(x.ProfileCurve.FramingBeamsMngr.FramingBeams.Single()).Y, 3)));
    }
}
