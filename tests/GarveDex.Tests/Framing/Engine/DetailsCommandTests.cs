/*
 * Runs the details commands against a wall whose stored TotalFrame holds one plate and one stud.
 * Detail configurations are persisted while a per-test temporary folder is set under the
 * application data key. Each test gives picks, a preset selection or a queued TaskDialog answer,
 * then counts detail instances by type. It also checks their hosts and reads the frame's details
 * id and the managers that record detail UniqueIds. Dispose clears queued answers, resets the key
 * and deletes the folder, so no configuration carries over between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FloorPlus.Commands.Details;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using GarveDex.Tests.SortAndCope;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

/// <summary>
/// A wall whose stored frame holds a top plate (10 long at height 8) and a stud, both structural members with their
/// solids; the details configuration "A" puts the type "plate detail" on plates and "stud detail" on studs.
/// </summary>
public class DetailsCommandTests : IDisposable
{
    private readonly CopingModel _model = new();
    /// <summary>
    /// A random folder per test instance, deleted in Dispose.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    private readonly Wall _wall;
    private readonly FamilyInstance _plate;
    private readonly FamilyInstance _stud;
    private readonly FamilySymbol _plateDetail;
    private readonly FamilySymbol _studDetail;
    private readonly FrameDetailsConfiguration _configuration;

    public DetailsCommandTests()
    {
        // Sets this key to the test's folder before any configuration is persisted; Dispose sets
        // it back to null.
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", _folder);
        var doc = _model.Document;
        _wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        _plate = _model.Member(new XYZ(0, 0, 8), new XYZ(10, 0, 8));
        _stud = _model.Member(new XYZ(2, 0, 0), new XYZ(2, 0, 8));
        // The change stays open until the constructor ends, so every write below, the persisted
        // configuration included, falls inside it.
        using var change = new ModelChange(doc);
        StudInfo.PersistOn(_plate, _wall.UniqueId, string.Empty);
        StudInfo.PersistOn(_stud, _wall.UniqueId, string.Empty);
        _plateDetail = doc.Add(new FamilySymbol { Name = "plate detail" });
        _studDetail = doc.Add(new FamilySymbol { Name = "stud detail" });
        // The plate sits in the top-left profile group and the stud in a vertical group. Each is
        // linked by its UniqueId.
        var frame = new TotalFrame
        {
            TopLeftProfileSegmentGroup = { Segments = [new TopProfileSegment { UID = "top", ProfileCurve = Beams(_plate.UniqueId) }] },
            VerticalSegmentGroups = [new VerticalFrameSegmentGroup { Segments = [new VerticalFrameSegment { UID = "stud", ProfileCurve = Beams(_stud.UniqueId) }] }]
        };
        frame.PersistOn(new FramingHost(_wall), new HostObjectLayerForConfig { LayerIndex = 1, Width = 0.5, FramingLayerType = FrameLayerType.Frame });
        _configuration = Configuration("A", _plateDetail, _studDetail);
    }

    public void Dispose()
    {
        TaskDialog.Answers.Clear();
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
        if (Directory.Exists(_folder))
            Directory.Delete(_folder, true);
    }

    private static ProfileCurve Beams(string uid)
    {
        var curve = new ProfileCurve();
        curve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam { UID = uid });
        return curve;
    }

    /// <summary>
    /// InsertDetails is true only where a type is given, so null leaves that kind of member without
    /// details.
    /// </summary>
    private static FrameDetailsConfiguration Configuration(string name, FamilySymbol onPlates, FamilySymbol onStuds)
    {
        var configuration = new FrameDetailsConfiguration
        {
            ConfigurationName = name,
            DetailsOnPlates = { InsertDetails = onPlates != null, TypeUID = onPlates?.UniqueId },
            DetailsOnStud = { InsertDetails = onStuds != null, TypeUID = onStuds?.UniqueId }
        };
        FrameDetailsConfigurationRepository.Persist(configuration);
        return configuration;
    }

    private TotalFrame Frame => Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(_wall));

    /// <summary>
    /// Collects every family instance of the given type, so a detail is counted whichever element
    /// hosts it.
    /// </summary>
    private List<FamilyInstance> Details(FamilySymbol type) => new FilteredElementCollector(_model.Document).OfClass(typeof(FamilyInstance))
        .Cast<FamilyInstance>().Where(x => x.GetTypeId() == type.Id).ToList();

    /// <summary>
    /// Returns the Core rather than its Result, for callers that read both.
    /// </summary>
    private Core Run(string action, params ElementId[] picks)
    {
        foreach (var pick in picks)
            _model.UiApp.ActiveUIDocument.Selection.AddPick(pick);
        var core = new Core { UiApp = _model.UiApp, Action = action, TransactionName = action };
        core.StartProtected();
        return core;
    }

    /// <summary>
    /// Picking the stud alone is enough for details to be added on the whole frame, including the
    /// plate.
    /// </summary>
    private void AddDetails() => Assert.Equal(Result.Succeeded, Run(nameof(cAddDetailsWithConfiguration), _stud.Id).Result);

    [Fact]
    public void AddedDetailsOfTheConfigurationStandOnThePlatesAndStudsAndTheFrameRecordsThem()
    {
        AddDetails();

        var onPlate = Assert.Single(Details(_plateDetail));
        var onStud = Assert.Single(Details(_studDetail));
        Assert.Same(_plate, onPlate.Host);
        Assert.Same(_stud, onStud.Host);
        // The detail sits at the plate's middle, x 5, and 0.5 above its line at 8.
        Assert.True(((LocationPoint)onPlate.Location).Point.IsAlmostEqualTo(new XYZ(5, 0, 8.5)));
        var frame = Frame;
        Assert.Equal(_configuration.GUID, frame.FrameDetailsId);
        Assert.Equal(new[] { onPlate.UniqueId }, frame.DetailsOnHorizontalManager.AdditionalDetails);
        Assert.Equal(new[] { onStud.UniqueId }, frame.DetailsOnStudsJoistsManager.AdditionalDetails);
    }

    [Fact]
    public void UpdatedDetailsFollowTheConfigurationAsItWasChanged()
    {
        AddDetails();
        var oldDetail = Assert.Single(Details(_plateDetail));
        // The configuration changes after details exist: plates now take the stud detail type and
        // studs take none. It is persisted again so the update reads the change.
        _configuration.DetailsOnPlates.TypeUID = _studDetail.UniqueId;
        _configuration.DetailsOnStud.InsertDetails = false;
        FrameDetailsConfigurationRepository.Persist(_configuration);

        Assert.Equal(Result.Succeeded, Run(nameof(cUpdateDetails), _plate.Id).Result);

        // The old plate detail is deleted rather than retyped, and the new one is again hosted by
        // the plate.
        Assert.Null(_model.Document.GetElement(oldDetail.Id));
        Assert.Same(_plate, Assert.Single(Details(_studDetail)).Host);
        Assert.Empty(Frame.DetailsOnStudsJoistsManager.AdditionalDetails);
    }

    [Fact]
    public void ModifiedDetailsTakeTheConfigurationChosenInTheDialog()
    {
        AddDetails();
        // B puts the plate detail type on studs only.
        var b = Configuration("B", null, _plateDetail);
        // The queued answer is expected to choose B in the dialog the modify command shows.
        TaskDialog.Answers.Enqueue(TaskDialogResult.CommandLink2);

        Assert.Equal(Result.Succeeded, Run(nameof(cModifyDetails), _stud.Id).Result);

        Assert.Equal(b.GUID, Frame.FrameDetailsId);
        Assert.Same(_stud, Assert.Single(Details(_plateDetail)).Host);
        Assert.Empty(Details(_studDetail));
    }

    [Fact]
    public void APickedDetailIsDeletedWithItsRecordAndAFrameElementIsRefused()
    {
        AddDetails();
        var onPlate = Assert.Single(Details(_plateDetail));

        // The stud is refused as a detail, and the command still goes on to delete the detail
        // picked next and ends Succeeded.
        Assert.Equal(Result.Succeeded, Run(nameof(cDeleteDetails), _stud.Id, onPlate.Id).Result);

        Assert.Null(_model.Document.GetElement(onPlate.Id));
        Assert.Single(Details(_studDetail));
        Assert.Empty(Frame.DetailsOnHorizontalManager.AdditionalDetails);
        Assert.NotNull(_model.Document.GetElement(_stud.Id));
    }

    [Fact]
    public void AllDetailsOfAPickedFrameAreDeletedAndItsConfigurationCleared()
    {
        AddDetails();

        // Picking any frame member, here the plate, clears the details of the whole frame.
        Assert.Equal(Result.Succeeded, Run(nameof(cDeleteFrameDetails), _plate.Id).Result);

        Assert.Empty(Details(_plateDetail));
        Assert.Empty(Details(_studDetail));
        // After deletion the id is empty, whereas a frame that never had details keeps null, as
        // the cancelled test shows.
        Assert.Empty(Frame.FrameDetailsId);
        Assert.Empty(Frame.DetailsOnStudsJoistsManager.AdditionalDetails);
    }

    [Fact]
    public void AnExternalDetailIsRecordedOnTheFrameOfThePickedStud()
    {
        // A bare instance that is not a frame member, recorded only by the command.
        var external = _model.Document.Add(new FamilyInstance { Location = new LocationPoint(new XYZ(3, 0, 4)) });
        _model.UiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { external.Id });

        Assert.Equal(Result.Succeeded, Run(nameof(cAddExternalDetails), _stud.Id).Result);

        Assert.Equal(new[] { external.UniqueId }, Frame.AdditionalElementsManager.AdditionalDetails);
    }

    [Fact]
    public void ACancelledPickEndsCancelledWithNothingChanged()
    {
        // No picks are queued, so the command cancels at its first pick.
        var core = Run(nameof(cAddDetailsWithConfiguration));

        Assert.Equal(Result.Cancelled, core.Result);
        Assert.Empty(Details(_plateDetail));
        Assert.Null(Frame.FrameDetailsId);
    }
}
