/*
 * Saves a NumberingSetupConfiguration whose sort and mark link points at a temporary folder
 * holding by-size SMConfig files. It then runs cMarkAllFramesByNumberingSetup through Core and
 * checks which elements got a Mark. Studs are linked to a wall through StudInfo, and parts through
 * their source element ids. The saved setup file lives in the real configuration location, so it
 * is deleted both before and after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Common.Model;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands.Workshop;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.SortMark;

/// <summary>
/// The numbering setup: saved and read back, and run over every frame by cMarkAllFramesByNumberingSetup.
/// </summary>
public class NumberingSetupCommandTests : IDisposable
{
    private readonly CopingModel _model = new CopingModel();
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "numbering-setup-" + Guid.NewGuid());
    /// <summary>
    /// The file NumberingSetupRepository.Save writes; deleting it in the constructor keeps a setup
    /// left by another run from being read.
    /// </summary>
    private readonly string _setupFile = Path.Combine(NumberingSetupRepository.GetPathToConfigs(true), "NumberingSetup.xml");

    public NumberingSetupCommandTests()
    {
        Directory.CreateDirectory(_folder);
        File.Delete(_setupFile);
    }

    public void Dispose()
    {
        Directory.Delete(_folder, true);
        File.Delete(_setupFile);
    }

    /// <summary>
    /// Sets category and location before the element is added, then gives it a Size text and an
    /// empty Mark.
    /// </summary>
    private T Sized<T>(T element, BuiltInCategory category, string size, double x) where T : Element
    {
        element.Category = Category.GetCategory(_model.Document, category);
        element.Location = new LocationPoint(new XYZ(x, 0, 0));
        _model.Document.Add(element);
        element.AddParameter(new Parameter(new InternalDefinition("Size", dataType: SpecTypeId.String.Text), StorageType.String, size));
        element.AddParameter(new Parameter(new InternalDefinition("Mark", dataType: SpecTypeId.String.Text), StorageType.String, ""));
        return element;
    }

    private FamilyInstance Stud(Wall wall, string size, double x)
    {
        var stud = Sized(new FamilyInstance(), BuiltInCategory.OST_StructuralFraming, size, x);
        // A null wall leaves the stud without StudInfo, so it is tied to no wall.
        using (new ModelChange(stud.Document))
            if (wall != null) StudInfo.PersistOn(stud, wall.UniqueId, "1");
        return stud;
    }

    private Part Part(Wall wall, string size, double x)
    {
        var part = Sized(new Part(), BuiltInCategory.OST_Parts, size, x);
        // The part's source is the wall, which ties it to that wall.
        part.SetSourceElementIds(new[] { wall.Id });
        return part;
    }

    /// <summary>
    /// A by-size configuration of the category saved in the sort and mark folder, chosen in the setup's group.
    /// </summary>
    private void Choose(SortElementsBySortMarkConfiguration group, BuiltInCategory category)
    {
        var config = new SMConfig(Category.GetCategory(_model.Document, category), "Mark") { ConfigurationName = "By size " + category };
        config.ParamsSortBy.Add(SMParameter.FromName("Size"));
        var categoryFolder = Directory.CreateDirectory(Path.Combine(_folder, category.ToString())).FullName;
        using (var stream = File.Create(Path.Combine(categoryFolder, "bysize.xml"))) new XmlSerializer(typeof(SMConfig)).Serialize(stream, config);
        // The command uses only items with IsSelected true, as the cancelled test shows by
        // clearing it.
        group.Items.Add(new PersistableConfigurationSelectItemModel { IsSelected = true, Item = new DisplayModel(config.ConfigurationGUID, config.ConfigurationName) });
    }

    private NumberingSetupConfiguration Setup()
    {
        var setup = new NumberingSetupConfiguration();
        // Configurations are read from the sort and mark tool folder, whose first item is set to
        // the test folder.
        setup.LinkToSortMark.ConfigurationLocationType = SortMarkConfigurationsLocation.SortMarkToolFolder;
        setup.LinkToSortMark.Items.First().Item = _folder;
        return setup;
    }

    private Result Run()
    {
        var core = new Core { UiApp = _model.UiApp, Action = nameof(cMarkAllFramesByNumberingSetup), TransactionName = "Mark all frames" };
        core.StartProtected();
        return core.Result;
    }

    private static string Mark(Element e) => e.LookupParameter("Mark").AsString();

    [Fact]
    public void MarkAllFramesNumbersTheFramesMembersAndPartsByTheSavedSetup()
    {
        var wall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        var studs = new[] { Stud(wall, "2x6", 0), Stud(wall, "2x4", 1), Stud(wall, "2x4", 2) };
        var free = Stud(null, "2x4", 3);
        var parts = new[] { Part(wall, "B", 0), Part(wall, "A", 1) };
        var unframedPart = Part(_model.Document.Add(new Wall()), "A", 2);
        var setup = Setup();
        Choose(setup.SortStrFamings, BuiltInCategory.OST_StructuralFraming);
        Choose(setup.SortParts, BuiltInCategory.OST_Parts);
        NumberingSetupRepository.Save(setup);

        Assert.Equal(Result.Succeeded, Run());

        // Studs on the wall sort by size: both 2x4 get 1 and the 2x6 gets 2. Parts B and A
        // likewise get 2 and 1.
        Assert.Equal(new[] { "2", "1", "1" }, studs.Select(Mark));
        Assert.Equal(new[] { "2", "1" }, parts.Select(Mark));
        // The free stud has no wall link, and the last part's wall has no studs, so neither is
        // marked.
        Assert.Equal("", Mark(free));
        Assert.Equal("", Mark(unframedPart));
    }

    [Fact]
    public void MarkAllFramesWithoutAChosenConfigurationIsCancelled()
    {
        var wall = _model.Document.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        var stud = Stud(wall, "2x4", 0);
        var setup = Setup();
        Choose(setup.SortStrFamings, BuiltInCategory.OST_StructuralFraming);
        // The configuration file still exists, but with its only item unselected the setup has
        // nothing to run.
        setup.SortStrFamings.Items[0].IsSelected = false;
        NumberingSetupRepository.Save(setup);

        Assert.Equal(Result.Cancelled, Run());
        Assert.Equal("", Mark(stud));
    }
}
