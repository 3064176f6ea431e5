/*
 * Runs the framing assembly commands end to end through Core, as a user would start them, against
 * a CopingModel whose UI selection is preloaded with picks. The constructor points the application
 * data setting at a new temp folder and writes one workshop configuration named "Frames" into it,
 * holding a single part-list view. Dispose clears the setting and deletes the folder, so every
 * test starts from that same configuration. The helpers build walls with a mark, an 8 high height
 * and one stored frame layer, and studs persisted against their wall's UniqueId. They also build
 * assemblies tagged with the "Frames" name, which the tests use to separate framing assemblies
 * from assemblies made any other way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using GarveDex.ElementUtils;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Persistance;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Peristance;
using GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.SerializationUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Assembly;

/// <summary>
/// The assembly commands on framed walls of studs, with the user's one workshop configuration in a folder of the test's own.
/// </summary>
public class AssemblyCommandTests : IDisposable
{
    /// <summary>
    /// An integer parameter that the sort commands number studs into. Every stud starts at 0, and a
    /// stud that is never sorted keeps 0.
    /// </summary>
    private const string SortMark = "FM HostMemberSortMark";
    /// <summary>
    /// xUnit creates a new instance of the class for each test, so each test gets its own model.
    /// </summary>
    private readonly CopingModel _model = new CopingModel();
    /// <summary>
    /// A random name under the temp path, used as the application data folder and deleted
    /// recursively in Dispose.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public AssemblyCommandTests()
    {
        // Set before the configuration path is read on the next line, so the configuration lands
        // in this test's folder.
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", _folder);
        Directory.CreateDirectory(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath());
        // The file name matches ConfigurationName, and FramingAssembly tags its assemblies with
        // the same "Frames" name. The one view item asks for a part list, which is why a full
        // update leaves exactly one schedule.
        ApplicationData.SerializeXmlWithPath(new DefaultWorkShopmanager
            {
                ConfigurationName = "Frames",
                AssemblyViewsConfig = new AssemblyViewConfig { AssemblyViewConfigItems = new List<AssemblyViewConfigItem> { new(RevitAssemblyViewType.CreatePartList, true, "Parts") } }
            },
            Path.Combine(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath(), "Frames.xml"));
    }

    public void Dispose()
    {
        // Cleared so that no later test resolves paths into the deleted folder.
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
        if (Directory.Exists(_folder))
            Directory.Delete(_folder, true);
    }

    /// <summary>
    /// Builds a wall along X at the given y and stores one frame layer on it, 0.5 wide at index 1,
    /// of the given layer type. Passing a type lets walls share one; otherwise each wall gets a new
    /// WallType of its own.
    /// </summary>
    private Wall FramedWall(string mark, double y = 0, FrameLayerType layer = FrameLayerType.Frame, WallType type = null, double length = 10)
    {
        var wall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(new XYZ(0, y, 0), new XYZ(length, y, 0))) });
        wall.SetTypeId((type ?? _model.Document.Add(new WallType())).Id);
        wall.AddParameter(new Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM, StorageType.Double, 8.0));
        wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, mark));
        StoredLayerFrames.StoreOn(wall, null, new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = layer });
        return wall;
    }

    private FamilyInstance Stud(Wall wall, double x)
    {
        // The stud stands on the wall's own line, taking y from the wall's start point.
        var y = ((LocationCurve)wall.Location).Curve.GetEndPoint(0).Y;
        var stud = _model.Member(new XYZ(x, y, 0), new XYZ(x, y, 8), StructuralType.Column);
        // PersistOn writes to the stud, so it runs inside a ModelChange. The wall's UniqueId is
        // what links the stud back to its host.
        using (new ModelChange(stud.Document))
            StudInfo.PersistOn(stud, wall.UniqueId, "0");
        stud.AddParameter(new Parameter(new InternalDefinition(SortMark), StorageType.Integer, 0));
        return stud;
    }

    /// <summary>A framing assembly of the wall's studs, made as the framing tool makes it, with its configuration's name.</summary>
    private AssemblyInstance FramingAssembly(params Element[] members)
    {
        using var change = new ModelChange(_model.Document);
        // The category comes from the first member, so at least one member must be passed.
        var assembly = AssemblyInstance.Create(_model.Document, CopingModel.Ids(members), members[0].Category.Id);
        // Tagging with the configuration name "Frames" is what marks this as a framing assembly,
        // not the members it holds.
        FrameAssemblyInfoExtensions.Perist(new FrameAssemblyInfo(new GuidAndName { Name = "Frames" }), assembly);
        return assembly;
    }

    /// <summary>
    /// Queues each pick in order, then runs the named action through Core's protected start and
    /// returns its Result. With no picks, a command that needs one receives nothing.
    /// </summary>
    private Result Run(string action, params Element[] picks)
    {
        foreach (var pick in picks)
            _model.UiApp.ActiveUIDocument.Selection.AddPick(pick.Id);
        var core = new Core { UiApp = _model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core.Result;
    }

    /// <summary>
    /// Every assembly now in the document, in collector order.
    /// </summary>
    private AssemblyInstance[] Assemblies() =>
        new FilteredElementCollector(_model.Document).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().ToArray();

    [Fact]
    public void CreateMultiHostAssemblyMakesOneAssemblyOfThePickedHostsFramesNamedByTheirMarks()
    {
        var first = FramedWall("W1");
        var second = FramedWall("W2", 20);
        var studs = new[] { Stud(first, 0), Stud(first, 10), Stud(second, 0), Stud(second, 10) };
        var otherWallsStud = Stud(FramedWall("W3", 40), 5);
        // Both hosts are queued directly, so Run is called with no extra picks.
        _model.UiApp.ActiveUIDocument.Selection.AddPick(first.Id, second.Id);

        Assert.Equal(Result.Succeeded, Run(nameof(cCreateMultiHostAssembly)));

        var assembly = Assemblies().Single();
        // The type name joins the two hosts' marks with a hyphen.
        Assert.Equal("W1-W2", assembly.AssemblyTypeName);
        Assert.Equal(CopingModel.Ids(studs).OrderBy(x => x.Value), assembly.GetMemberIds().OrderBy(x => x.Value));
        // W3 was never picked, so its stud stays out of every assembly.
        Assert.Equal(ElementId.InvalidElementId, otherWallsStud.AssemblyInstanceId);
    }

    [Fact]
    public void CreateAssemblyFromSimilarHostsMakesTheAssemblyOfThePickedHostAndOfTheSameNameOfEachHostLikeIt()
    {
        var type = _model.Document.Add(new WallType());
        // The shared compound structure is what lets W2 count as like W1.
        using (new ModelChange(_model.Document))
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new[] { new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) }));
        var picked = FramedWall("W1", 0, FrameLayerType.Frame, type);
        var similar = FramedWall("W2", 20, FrameLayerType.Frame, type);
        // W3 shares the type but is 12 long instead of 10, and the asserts below expect it to be
        // left out.
        var longer = FramedWall("W3", 40, FrameLayerType.Frame, type, 12);
        var studs = new[] { picked, similar, longer }.Select(x => Stud(x, 5)).ToArray();

        Assert.Equal(Result.Succeeded, Run(nameof(cCreateAssemblyFromSimilarHosts), picked));

        // Both assemblies take the picked host's mark W1, including the one made for W2.
        Assert.Equal(new[] { "W1", "W1" }, Assemblies().Select(x => x.AssemblyTypeName));
        // The two assemblies pair up in order with the studs of W1 and W2.
        Assert.Equal(Assemblies().Select(x => x.Id), studs.Take(2).Select(x => x.AssemblyInstanceId));
        Assert.Equal(ElementId.InvalidElementId, studs[2].AssemblyInstanceId);
    }

    [Fact]
    public void UpdateAssembliesTakesTheHostsNewFrameElementsAndMakesTheViewsAgainAPartialUpdateKeepsThem()
    {
        var wall = FramedWall("W1");
        var assembly = FramingAssembly(Stud(wall, 0), Stud(wall, 10));
        // Whether this sheet survives is what separates a partial update from a full one below.
        var sheet = ModelChange.Made(_model.Document, () => AssemblyViewUtils.CreateSheet(_model.Document, assembly.Id, ElementId.InvalidElementId));
        var added = Stud(wall, 5);

        // The partial update pulls in the stud added after the assembly was made and keeps the
        // existing sheet.
        Assert.Equal(Result.Succeeded, Run(nameof(cUpdateAssembliesPartially), assembly));
        Assert.Equal(assembly.Id, added.AssemblyInstanceId);
        Assert.NotNull(_model.Document.GetElement(sheet.Id));

        // The full update deletes the old sheet and makes the views again from the configuration.
        // Its one part-list item leaves a single ViewSchedule.
        Assert.Equal(Result.Succeeded, Run(nameof(cUpdateAssemblies), assembly));
        Assert.Null(_model.Document.GetElement(sheet.Id));
        Assert.IsType<ViewSchedule>(Assert.Single(CollectorUtils.GetAllAssemblyViews(assembly)));
        // The two original studs plus the one added later.
        Assert.Equal(3, assembly.GetMemberIds().Count);
    }

    private Part Part(Wall wall)
    {
        // The part's source is the wall, and its 10 by 0.5 by 8 box matches the wall's length,
        // layer width and height.
        var part = _model.Document.Add(new Part { Category = Category.GetCategory(_model.Document, BuiltInCategory.OST_Parts) });
        part.SetSourceElementIds(new[] { wall.Id });
        part.Geometry.Add(Geometry.SolidUtilitiesTests.Box(XYZ.Zero, new XYZ(10, 0.5, 8)));
        return part;
    }

    [Fact]
    public void CreatePartAssemblyMakesThePickedHostsAssemblyOfItsPartsAlone()
    {
        var wall = FramedWall("W1");
        var parts = new[] { Part(wall), Part(wall) };
        var stud = Stud(wall, 0);
        // A part of a different wall, which must stay out.
        Part(FramedWall("W2", 20));

        Assert.Equal(Result.Succeeded, Run(nameof(Revit.FloorPlus.Commands.Assembly.cCreatePartAssembly), wall));

        var assembly = Assemblies().Single();
        Assert.Equal("W1", assembly.AssemblyTypeName);
        Assert.Equal(CopingModel.Ids(parts).OrderBy(x => x.Value), assembly.GetMemberIds().OrderBy(x => x.Value));
        // The stud on the same wall stays out, since only parts are taken.
        Assert.Equal(ElementId.InvalidElementId, stud.AssemblyInstanceId);
    }

    [Fact]
    public void UpdatePartAssemblyTakesTheHostsNewPartsAndLeavesAFrameAssemblyAloneWhichUpdatingByKindUpdates()
    {
        var wall = FramedWall("W1");
        // Both assemblies are tagged the same way; the only difference is that one holds a part
        // and the other a stud.
        var partAssembly = FramingAssembly(Part(wall));
        var newPart = Part(wall);
        var frameAssembly = FramingAssembly(Stud(wall, 0));
        var newStud = Stud(wall, 10);

        // The part update refuses the assembly of studs, returns Cancelled and leaves the new stud
        // unassigned.
        Assert.Equal(Result.Cancelled, Run(nameof(Revit.FloorPlus.Commands.Assembly.cUpdatePartAssembly), frameAssembly));
        Assert.Equal(ElementId.InvalidElementId, newStud.AssemblyInstanceId);

        // Run on the part assembly, the update adds the new part but still does not touch the
        // stud.
        Assert.Equal(Result.Succeeded, Run(nameof(Revit.FloorPlus.Commands.Assembly.cUpdatePartAssembly), partAssembly));
        Assert.Equal(partAssembly.Id, newPart.AssemblyInstanceId);
        Assert.Equal(ElementId.InvalidElementId, newStud.AssemblyInstanceId);

        // This command is named by string. Given the frame assembly, it takes in the new stud.
        Assert.Equal(Result.Succeeded, Run("cUpdatePartOrFrameAssemblies", frameAssembly));
        Assert.Equal(frameAssembly.Id, newStud.AssemblyInstanceId);
    }

    [Fact]
    public void DisassembleAssemblyDissolvesThePickedFramingAssemblyAndKeepsItsMembers()
    {
        var wall = FramedWall("W1");
        var studs = new[] { Stud(wall, 0), Stud(wall, 10) };
        var assembly = FramingAssembly(studs);

        Assert.Equal(Result.Succeeded, Run(nameof(cDisassembleAssembly), assembly));

        Assert.Empty(Assemblies());
        // The members are the same objects and are still in the document, only detached from any
        // assembly.
        Assert.All(studs, x => Assert.Same(x, _model.Document.GetElement(x.Id)));
        Assert.All(studs, x => Assert.Equal(ElementId.InvalidElementId, x.AssemblyInstanceId));
    }

    [Fact]
    public void APickCancelledOrOfAnAssemblyTheFramingToolDidNotMakeChangesNothing()
    {
        var stud = Stud(FramedWall("W1"), 0);
        // Made directly with no FrameAssemblyInfo, so the framing commands must not treat it as
        // theirs.
        var foreign = ModelChange.Made(_model.Document, () => AssemblyInstance.Create(_model.Document, new[] { stud.Id }, stud.Category.Id));

        // No pick cancels the command, and picking the untagged assembly cancels it too and leaves
        // that assembly in place.
        Assert.Equal(Result.Cancelled, Run(nameof(cDisassembleAssembly)));
        Assert.Equal(Result.Cancelled, Run(nameof(cDisassembleAssembly), foreign));

        Assert.Equal(foreign.Id, stud.AssemblyInstanceId);
    }

    [Fact]
    public void CalculateAssemblyDimensionsWritesTheMembersSizeAlongTheAssemblysAxes()
    {
        var wall = FramedWall("W1");
        var assembly = FramingAssembly(Stud(wall, 0), Stud(wall, 10));
        // The command writes into these parameters, so they are added first with 0.
        foreach (var name in new[] { "Calculated Length", "Calculated Width", "Calculated Height" })
            assembly.AddParameter(new Parameter(new InternalDefinition(name), StorageType.Double, 0.0));

        Assert.Equal(Result.Succeeded, Run(nameof(cCalculateAssemblyDimensions), assembly));

        // Studs stand at x 0 and 10, and a stud takes 0.5 along X, giving 10.5. The width is a
        // stud's 1.0 depth, and the height is the studs' 8.
        Assert.Equal(10.5, assembly.LookupParameter("Calculated Length").AsDouble(), 6);
        Assert.Equal(1.0, assembly.LookupParameter("Calculated Width").AsDouble(), 6);
        Assert.Equal(8.0, assembly.LookupParameter("Calculated Height").AsDouble(), 6);
    }

    [Fact]
    public void CalculateFrameElementsMassWeighsEachMemberByItsMaterialsDensityAndSumsTheAssembly()
    {
        const string mass = "Framing Member Mass";
        var wall = FramedWall("W1");
        // Density 2 reaches each stud through the structural asset, then the material, then
        // STRUCTURAL_MATERIAL_PARAM.
        var asset = _model.Document.Add(new PropertySetElement(new StructuralAsset { Density = 2 }));
        var timber = _model.Document.Add(new Material { StructuralAssetId = asset.Id });
        var studs = new[] { Stud(wall, 0), Stud(wall, 10) };
        foreach (var stud in studs)
        {
            stud.AddParameter(new Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, StorageType.ElementId, timber.Id));
            stud.AddParameter(new Parameter(new InternalDefinition(mass), StorageType.Double, 0.0));
        }
        var assembly = FramingAssembly(studs);
        assembly.AddParameter(new Parameter(new InternalDefinition(mass), StorageType.Double, 0.0));

        Assert.Equal(Result.Succeeded, Run(nameof(cCalculateFrameElementsMass), assembly));

        // Each stud has volume 0.5 × 1.0 × 8 = 4, which at density 2 weighs 8. The assembly sums
        // the two studs to 16.
        Assert.All(studs, x => Assert.Equal(0.5 * 1.0 * 8 * 2, x.LookupParameter(mass).AsDouble(), 6));
        Assert.Equal(16, assembly.LookupParameter(mass).AsDouble(), 6);
    }

    [Fact]
    public void SelectAssembliesByLayerSelectsTheFramingAssembliesOfThePickedOnesLayerTypes()
    {
        var frames = new[] { FramedWall("W1"), FramedWall("W2", 20) }.Select(x => FramingAssembly(Stud(x, 0))).ToArray();
        // A nailer-layer framing assembly here, and an untagged assembly of a frame stud next,
        // must both stay unselected.
        FramingAssembly(Stud(FramedWall("N1", 40, FrameLayerType.Nailer), 0));
        var stud = Stud(FramedWall("W3", 60), 0);
        using (new ModelChange(_model.Document))
            AssemblyInstance.Create(_model.Document, new[] { stud.Id }, stud.Category.Id);

        Assert.Equal(Result.Succeeded, Run(nameof(Revit.FloorPlus.Commands.Assembly.cSelectAssembliesByLayer), frames[0]));

        // Only the two frame-layer framing assemblies are selected, compared in id order.
        Assert.Equal(CopingModel.Ids(frames), _model.UiApp.ActiveUIDocument.Selection.GetElementIds().OrderBy(x => x.Value));
    }

    [Fact]
    public void ShowAssembliesListsTheFramingAssembliesByNameAndOpensThePickedOnesSheetOrSelectsIt()
    {
        var withSheet = FramingAssembly(Stud(FramedWall("W1"), 0));
        // Only W1's assembly gets a sheet. W2's assembly has none, and the assembly of W3's stud
        // is untagged, so it must not be listed.
        var sheet = ModelChange.Made(_model.Document, () =>
        {
            withSheet.AssemblyTypeName = "W1";
            return AssemblyViewUtils.CreateSheet(_model.Document, withSheet.Id, ElementId.InvalidElementId);
        });
        var bare = FramingAssembly(Stud(FramedWall("W2", 20), 0));
        var stud = Stud(FramedWall("W3", 40), 0);
        using (new ModelChange(_model.Document))
        {
            bare.AssemblyTypeName = "W2";
            AssemblyInstance.Create(_model.Document, new[] { stud.Id }, stud.Category.Id);
        }
        string[] listed = null;
        // Registers a handler for CheckWallFramingsForm that records the names in the list's
        // second column and selects the row matching name. It then clicks OK, or clicks Cancel
        // when name is null, before running the command.
        Result Show(string name)
        {
            using var answer = CopingModel.Answer(form => form is CheckWallFramingsForm, form =>
            {
                var rows = form.Controls.OfType<System.Windows.Forms.ListView>().Single().Items.Cast<System.Windows.Forms.ListViewItem>().ToList();
                listed = rows.Select(x => x.SubItems[1].Text).ToArray();
                rows.ForEach(x => x.Selected = x.SubItems[1].Text == name);
                ((System.Windows.Forms.Button)(name == null ? form.CancelButton : form.AcceptButton)).PerformClick();
            });
            return Run(nameof(cShowAssemblies));
        }

        // Cancel returns Cancelled and opens no view, though the list has already been recorded.
        Assert.Equal(Result.Cancelled, Show(null));
        Assert.Equal(new[] { "W1", "W2" }, listed);
        Assert.Null(_model.UiApp.ActiveUIDocument.ActiveView);

        // W1 has a sheet, so choosing it makes that sheet the active view and selects nothing.
        Assert.Equal(Result.Succeeded, Show("W1"));
        Assert.Equal(sheet.Id, _model.UiApp.ActiveUIDocument.ActiveView.Id);
        Assert.Empty(_model.UiApp.ActiveUIDocument.Selection.GetElementIds());

        // W2 has no sheet, so choosing it selects the assembly instead.
        Assert.Equal(Result.Succeeded, Show("W2"));
        Assert.Equal(new[] { bare.Id }, _model.UiApp.ActiveUIDocument.Selection.GetElementIds());
    }

    /// <summary>
    /// Reads each stud's sort mark in the order the studs are passed.
    /// </summary>
    private int[] SortMarks(params FamilyInstance[] studs) => studs.Select(x => x.LookupParameter(SortMark).AsInteger()).ToArray();

    [Fact]
    public void SortAssemblyElementsNumbersThePickedAssemblysMembersFromItsStartToItsEnd()
    {
        var wall = FramedWall("W1");
        // The studs are made in the x order 10, 0, 5. Numbering by position gives 3, 1, 2, while
        // numbering by id follows creation order and gives 1, 2, 3.
        var studs = new[] { Stud(wall, 10), Stud(wall, 0), Stud(wall, 5) };
        var assembly = FramingAssembly(studs);

        Assert.Equal(Result.Succeeded, Run(nameof(cSortAssemblyElements), assembly));
        Assert.Equal(new[] { 3, 1, 2 }, SortMarks(studs));

        Assert.Equal(Result.Succeeded, Run(nameof(cSortAssemblyElementsById), assembly));
        Assert.Equal(new[] { 1, 2, 3 }, SortMarks(studs));
    }

    [Fact]
    public void SortAssemblyElementsByMarkNumbersTheMembersByTheirHostsMarkThenFromStartToEnd()
    {
        var second = FramedWall("W2");
        var first = FramedWall("W1", 20);
        // W1 sorts before W2 although it was made later. Its studs at x 0 and 10 get 1 and 2, and
        // W2's stud gets 3.
        var studs = new[] { Stud(second, 0), Stud(first, 10), Stud(first, 0) };
        var assembly = FramingAssembly(studs);

        Assert.Equal(Result.Succeeded, Run(nameof(cSortAssemblyElementsByMark), assembly));

        Assert.Equal(new[] { 3, 2, 1 }, SortMarks(studs));
    }

    [Fact]
    public void SortStructuralFramingByAssemblyNameNumbersTheFramingOfAllAssembliesByTheirNames()
    {
        var wall = FramedWall("W1");
        var studs = new[] { Stud(wall, 10), Stud(wall, 0), Stud(wall, 5) };
        // The names B and A put the second assembly first: its studs at x 0 and 5 get 1 and 2, and
        // the first assembly's stud gets 3.
        var (first, second) = (FramingAssembly(studs[0]), FramingAssembly(studs[1], studs[2]));
        using (new ModelChange(_model.Document))
            (first.AssemblyTypeName, second.AssemblyTypeName) = ("B", "A");
        // A stud in no assembly, which keeps its starting mark of 0.
        var free = Stud(wall, 3);

        Assert.Equal(Result.Succeeded, Run(nameof(cSortStructuralFramingByAssemblyName)));

        Assert.Equal(new[] { 3, 1, 2, 0 }, SortMarks(studs[0], studs[1], studs[2], free));
    }
}
