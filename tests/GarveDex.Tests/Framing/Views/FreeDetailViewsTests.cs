/*
 * Tests the free detail views tied to hosts through a stored assembly identity: purging them,
 * finding the picked hosts, making them from a workshop configuration, and sizing their section
 * box. `FreeDetailView` links a view to a host, and `Wall` builds a 10 long, 0.5 thick and 8 high
 * wall with a single structural layer. The tests that read `GLOBAL_STATE.FRAME_HOST_TYPE` set it
 * to wall and restore it in `finally`, since it is static state shared with other tests. The last
 * test sends the application data folder to a temporary directory and clears it afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Peristance;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Utilities.SerializationUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Tests.SortAndCope;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Views;

public class FreeDetailViewsTests
{
    private readonly CopingModel _model = new CopingModel();

    /// <summary>
    /// Persists the host's unique id on a new section view; this stored identity is what marks it
    /// as a free detail view of that host.
    /// </summary>
    private ViewSection FreeDetailView(Element host)
    {
        var view = _model.Document.Add(new ViewSection());
        using (new ModelChange(view.Document))
            new MakeshiftAssemblyIdentity(host.UniqueId).PersistOn(view);
        return view;
    }

    [Fact]
    public void PurgeFreeDetailViewsDeletesTheViewsOfHostsThatAreGoneAndKeepsTheOthers()
    {
        var kept = _model.Member(XYZ.Zero, new XYZ(10, 0, 0));
        var gone = _model.Member(XYZ.Zero, new XYZ(0, 10, 0));
        var keptView = FreeDetailView(kept);
        var goneView = FreeDetailView(gone);
        // A view with no stored identity must survive the purge, because it belongs to no host.
        var plainView = _model.Document.Add(new ViewSection());
        using (new ModelChange(_model.Document))
            _model.Document.Delete(gone.Id);

        var core = new Core { UiApp = _model.UiApp, Action = nameof(cPurgeFreeDetailViews), TransactionName = nameof(cPurgeFreeDetailViews) };
        core.StartProtected();

        Assert.Equal(Result.Succeeded, core.Result);
        Assert.Null(_model.Document.GetElement(goneView.Id));
        Assert.NotNull(_model.Document.GetElement(keptView.Id));
        Assert.NotNull(_model.Document.GetElement(plainView.Id));
    }

    [Fact]
    public void TheHostsOfFreeDetailViewsArePickedHostsFramedOrNot()
    {
        var unframed = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        _model.UiApp.ActiveUIDocument.Selection.AddPick(unframed.Id);

        var hosts = DetailViewMakeshiftAssemblyUtils.GetFrameHosts(_model.UiApp.ActiveUIDocument);

        Assert.Equal(new[] { unframed.UniqueId }, hosts.ConvertAll(x => x.FrameHost.UniqueId));
    }

    private Wall Wall()
    {
        var type = _model.Document.Add(new WallType());
        using (new ModelChange(_model.Document))
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(
                new List<CompoundStructureLayer> { new CompoundStructureLayer(0.5, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) }));
        var wall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        wall.SetTypeId(type.Id);
        // The footprint spans y from -0.25 to 0.25, so the 0.5 thick wall solid is centred on its
        // location line.
        var foot = CurveLoop.Create(new List<Curve>
        {
            Line.CreateBound(new XYZ(0, -0.25, 0), new XYZ(10, -0.25, 0)), Line.CreateBound(new XYZ(10, -0.25, 0), new XYZ(10, 0.25, 0)),
            Line.CreateBound(new XYZ(10, 0.25, 0), new XYZ(0, 0.25, 0)), Line.CreateBound(new XYZ(0, 0.25, 0), new XYZ(0, -0.25, 0))
        });
        wall.Geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { foot }, XYZ.BasisZ, 8));

        return wall;
    }

    [Fact]
    public void AnAssemblysFreeDetailViewsAreMadeByTheConfigurationForItsFramedLayerAndLinkedToTheAssembly()
    {
        var wall = Wall();
        wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, "W1"));
        // Layer 0 is stored as a frame layer, so only configuration items for the frame layer type
        // apply to this wall.
        StoredLayerFrames.StoreOn(wall, null, new HostObjectLayerForConfig { LayerIndex = 0, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
        // Studs at x 1 and x 9 run up the full height of 8 and are tied to the wall and layer "0".
        var studs = new[] { 1.0, 9.0 }.Select(x => _model.Member(new XYZ(x, 0, 0), new XYZ(x, 0, 8), StructuralType.Column)).ToList();
        using (new ModelChange(wall.Document))
            studs.ForEach(x => StudInfo.PersistOn(x, wall.UniqueId, "0"));
        var assembly = ModelChange.Made(_model.Document, () => AssemblyInstance.Create(_model.Document, CopingModel.Ids(studs.ToArray()), studs[0].Category.Id));
        // A detail view family type must exist in the document before detail views can be made.
        _model.Document.Add(new ViewFamilyType { ViewFamily = ViewFamily.Detail });
        var configuration = new DefaultWorkShopmanager { AssemblyViewsConfig = new AssemblyViewConfig() };
        // The back item is for the sheeting layer type, which the wall does not have, so the
        // single view expected below comes from the front item.
        configuration.AssemblyViewsConfig.AssemblyViewConfigItems = new List<AssemblyViewConfigItem>
        {
            new AssemblyViewConfigItem(RevitAssemblyViewType.Front, false, "Front", true) { LayerType = FrameLayerType.Frame },
            new AssemblyViewConfigItem(RevitAssemblyViewType.Back, false, "Back", true) { LayerType = FrameLayerType.Sheeting }
        };

        var tool = GLOBAL_STATE.FRAME_HOST_TYPE;
        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.Wall;
        // The host type is set only around the creation and restored in `finally`, even if
        // creation throws.
        try
        {
            using (new ModelChange(_model.Document))
                new MultiAssemblyPlusFreeDetailViewsManager(_model.UiApp, assembly, configuration, SmartDimensionsAvailableParametersProvider.Create(_model.Document), null, null)
                    .Create(new List<WallAndFrames> { WallAndFrames.Get(wall) });
        }
        finally
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = tool;
        }

        var view = Assert.Single(DetailViewMakeshiftAssemblyUtils.GetHostViews(assembly));
        Assert.Equal(ViewType.Detail, view.ViewType);
    }

    [Fact]
    public void AFreeDetailViewsSectionBoxHoldsTheWallWithItsMarginAndLooksAtItsFront()
    {
        var wall = Wall();
        var tool = GLOBAL_STATE.FRAME_HOST_TYPE;
        GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.Wall;
        BoundingBoxXYZ box;
        try
        {
            box = DetailViewSectionBoxCalculator.GetViewSectionBox(new AssemblyViewConfig(),
                new AssemblyViewConfigItem { AssemblieViewType = RevitAssemblyViewType.FrontElevation }, new FramingHost(wall));
        }
        finally
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = tool;
        }

        // The wall is 10 long and 8 high, so its half extents are 5 and 4; the box reaches 1
        // beyond each, to 6 and 5.
        Assert.True(box.Min.IsAlmostEqualTo(new XYZ(-6, -5, 0)), box.Min.ToString());
        Assert.True(box.Max.IsAlmostEqualTo(new XYZ(6, 5, 1.25)), box.Max.ToString());
        // The box is centred on the wall's midpoint at half height (5, 0, 4) and looks along the
        // reverse of the wall's orientation.
        Assert.True(box.Transform.Origin.IsAlmostEqualTo(new XYZ(5, 0, 4)), box.Transform.Origin.ToString());
        Assert.True(box.Transform.BasisZ.IsAlmostEqualTo(wall.Orientation.Negate()));
    }

    [Fact]
    public void CreateDetailViewsMakesThePickedHostsFreeDetailViewsByTheWorkshopConfigurationLinkedToTheHost()
    {
        // A random folder under the temp path keeps the stored configuration apart from other
        // runs.
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        try
        {
            // The workshop drawing configuration path is built from the application data value set
            // above, so the folder must exist before the configuration is saved.
            Directory.CreateDirectory(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath());
            var configuration = new DefaultWorkShopmanager { ConfigurationName = "Frames", AssemblyViewsConfig = new AssemblyViewConfig() };
            configuration.AssemblyViewsConfig.AssemblyViewConfigItems = new List<AssemblyViewConfigItem>
            {
                new AssemblyViewConfigItem(RevitAssemblyViewType.Front, false, "Front", true) { LayerType = FrameLayerType.Frame }
            };
            // The file name matches the configuration name, "Frames".
            ApplicationData.SerializeXmlWithPath(configuration, Path.Combine(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath(), "Frames.xml"));
            var wall = Wall();
            StoredLayerFrames.StoreOn(wall, null, new HostObjectLayerForConfig { LayerIndex = 0, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
            _model.Document.Add(new ViewFamilyType { ViewFamily = ViewFamily.Detail });
            _model.UiApp.ActiveUIDocument.Selection.AddPick(wall.Id);

            var core = new Core { UiApp = _model.UiApp, Action = nameof(cCreateDetailViews), TransactionName = nameof(cCreateDetailViews) };
            core.StartProtected();

            Assert.Equal(Result.Succeeded, core.Result);
            Assert.Equal(ViewType.Detail, Assert.Single(DetailViewMakeshiftAssemblyUtils.GetHostViews(wall)).ViewType);
        }
        finally
        {
            // The application data value is reset and the folder removed even when an assertion
            // fails.
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
