/*
 * Runs the create-assembly command through Core on a CopingModel and checks that the picked framed
 * wall gets one assembly, named by its mark, that holds only that wall's studs. The constructor
 * points the application data setting at a new temp folder and writes one workshop configuration
 * named "Frames" there. Dispose clears the setting and deletes the folder, so each test instance
 * has a configuration store of its own. FramedWall stores a frame layer on a wall, and Stud ties a
 * member to a wall through the wall's UniqueId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Peristance;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using GarveDex.Utilities.SerializationUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Assembly;

public class CreateAssemblyTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from an empty model.
    /// </summary>
    private readonly CopingModel _model = new CopingModel();
    /// <summary>
    /// A random name, so tests running side by side never share a configuration folder.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    /// <summary>
    /// The user's one workshop configuration, in a folder of the test's own.
    /// </summary>
    public CreateAssemblyTests()
    {
        // This is set before the configuration path is asked for on the next line, so the folder
        // created there lies under this instance's own folder.
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", _folder);
        Directory.CreateDirectory(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath());
        ApplicationData.SerializeXmlWithPath(new DefaultWorkShopmanager { ConfigurationName = "Frames", AssemblyViewsConfig = new AssemblyViewConfig() },
            Path.Combine(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath(), "Frames.xml"));
    }

    public void Dispose()
    {
        // Reset to null so a later test does not read the folder that is deleted next.
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
        // Directory.Delete throws when the folder is missing. The recursive flag also removes the
        // written configuration file.
        if (Directory.Exists(_folder))
            Directory.Delete(_folder, true);
    }

    private Wall FramedWall(string mark)
    {
        // The wall runs along X from 0 to 10, so studs at 0, 5 and 10 stand at its start, middle
        // and end.
        var wall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        wall.SetTypeId(_model.Document.Add(new WallType()).Id);
        wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, mark));
        // Storing a Frame layer (index 1, width 0.5) on the wall is what makes it a framed host.
        StoredLayerFrames.StoreOn(wall, null, new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
        return wall;
    }

    private FamilyInstance Stud(Wall wall, double x)
    {
        // A vertical member 8 high at the given X, typed as a column.
        var stud = _model.Member(new XYZ(x, 0, 0), new XYZ(x, 0, 8), StructuralType.Column);
        // The link to the wall is persisted inside a model change.
        using (new ModelChange(stud.Document))
            StudInfo.PersistOn(stud, wall.UniqueId, "0");
        return stud;
    }

    [Fact]
    public void CreateAssemblyMakesTheFramedHostsAssemblyOfItsFrameElementsNamedByItsMark()
    {
        var wall = FramedWall("W1");
        var studs = new[] { Stud(wall, 0), Stud(wall, 5), Stud(wall, 10) };
        // Members that weigh something: no report (a WPF window) follows.
        foreach (var stud in studs)
            stud.AddParameter(new Parameter(new InternalDefinition("Framing Member Mass"), StorageType.Double, 1.0));
        // A stud framed on a second wall, W2, which must stay out of W1's assembly.
        var otherWallsStud = Stud(FramedWall("W2"), 3);
        // Only W1 is picked, so the command works on that host alone.
        _model.UiApp.ActiveUIDocument.Selection.AddPick(wall.Id);

        // Core runs the command named cCreateAssembly in a transaction of the same name.
        var core = new Core { UiApp = _model.UiApp, Action = nameof(cCreateAssembly), TransactionName = nameof(cCreateAssembly) };
        core.StartProtected();

        Assert.Equal(Result.Succeeded, core.Result);
        // Single also proves that no assembly was made for W2.
        var assembly = new FilteredElementCollector(_model.Document).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().Single();
        Assert.Equal("W1", assembly.AssemblyTypeName);
        // Both sides are sorted by id value, so member order does not matter, only the set of
        // members.
        Assert.Equal(CopingModel.Ids(studs).OrderBy(x => x.Value), assembly.GetMemberIds().OrderBy(x => x.Value));
        // InvalidElementId means the stud belongs to no assembly.
        Assert.Equal(ElementId.InvalidElementId, otherWallsStud.AssemblyInstanceId);
    }
}
