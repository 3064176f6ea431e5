/*
 * Tests the create-assembly command on the framed floor that FrameLayersTests builds, reusing its
 * model, floor, framing helpers and Run. The first test frames two floors of one type, gives each
 * some parts, and checks the following: only the marked floor's joists and parts join a single
 * assembly named "F1", and the SDC parameter receives the configuration name. The second test
 * writes a configuration whose sheet asks for a title block the project lacks. It then checks the
 * error log, because the report window throws while loading.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Tests.Framing.Engine;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.SerializationUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Assembly;

/// <summary>
/// The floor of <see cref="FrameLayersTests"/> and another of its type framed by cFrameWall, with the user's one workshop
/// configuration; assemblies take the configuration's name in "SDC", the shared parameter bound to them.
/// </summary>
public class FramedFloorAssemblyTests : IDisposable
{
    /// <summary>
    /// Owned by this class, so Dispose passes its cleanup on.
    /// </summary>
    private readonly FrameLayersTests _layers = new();

    public void Dispose() => _layers.Dispose();

    /// <summary>A part of one of the floor's layers, as Create Parts makes it: made from the floor, the layer's slab.</summary>
    private Part Part(Floor floor, double bottom, double top)
    {
        // Each part gets the Parts category and names the floor as its source element, the way
        // Create Parts links them.
        var doc = _layers._model.Document;
        var part = doc.Add(new Part { Category = doc.Settings.Categories[BuiltInCategory.OST_Parts] });
        part.SetSourceElementIds(new[] { floor.Id });
        // Its solid spans the floor's plan extent, from the given bottom height to the given top
        // height.
        var box = floor.get_BoundingBox(null);
        part.Geometry.Add(Geometry.SolidUtilitiesTests.Box(new XYZ(box.Min.X, box.Min.Y, bottom), new XYZ(box.Max.X, box.Max.Y, top)));
        return part;
    }

    [Fact]
    public void CreateAssemblyPutsTheFloorsFramesAndTheirPartsInItsAssemblyWithItsConfigurationsName()
    {
        var doc = _layers._model.Document;
        var floor = _layers._floor;
        // A second floor of the same type, whose frames and part must not end up in F1's assembly.
        var other = _layers.NewFloor((FloorType)doc.GetElement(floor.GetTypeId()), 20);
        var joists = _layers.FrameJoists();
        // The other floor is framed too, so its joists exist and could wrongly be collected.
        _layers.FrameJoists(floor: other);
        // The mark "F1" is the name the assembly is expected to take.
        floor.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, "F1"));
        // CreateDirectory also succeeds when the folder already exists, and FullName gives the
        // path to write into.
        var configurations = Directory.CreateDirectory(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath()).FullName;
        ApplicationData.SerializeXmlWithPath(new DefaultWorkShopmanager { ConfigurationName = "Frames", AssemblyViewsConfig = new AssemblyViewConfig() },
            Path.Combine(configurations, "Frames.xml"));
        // Two layer parts stacked on the floor, from 0 to 0.8 and from 0.8 to 0.9.
        var parts = new[] { Part(floor, 0, 0.8), Part(floor, 0.8, 0.9) };
        var otherPart = Part(other, 0, 0.8);
        // Members that weigh something: no report (a WPF window) follows.
        foreach (var member in new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Concat(parts))
            member.AddParameter(new Parameter(new InternalDefinition("Framing Member Mass"), StorageType.Double, 1.0));
        // Each assembly gets an empty SDC parameter as soon as it is added, so the command has one
        // to write. Reading "Frames" at the end then shows that the command set it.
        doc.Application.DocumentChanged += (_, e) =>
        {
            foreach (var assembly in e.GetAddedElementIds().Select(doc.GetElement).OfType<AssemblyInstance>())
                assembly.AddParameter(new Parameter(new InternalDefinition(GLOBAL_SETTINGS.SDC), StorageType.String, ""));
        };

        // Run executes the named command and returns its Result.
        Assert.Equal(Result.Succeeded, _layers.Run(nameof(cCreateAssembly)));

        // Assert.Single both checks that there is exactly one assembly and returns it.
        var made = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>());
        Assert.Equal("F1", made.AssemblyTypeName);
        // Joists are cast to Element so they can be joined with the parts into one sequence.
        Assert.All(joists.Cast<Element>().Concat(parts), x => Assert.Equal(made.Id, x.AssemblyInstanceId));
        // The other floor's part stays out, even though it matches the first part's heights.
        Assert.Equal(ElementId.InvalidElementId, otherPart.AssemblyInstanceId);
        Assert.Equal("Frames", made.LookupParameter(GLOBAL_SETTINGS.SDC).AsString());
    }

    [Fact]
    public void CreateAssemblyReportsASheetsTitleBlockThatTheProjectLacks()
    {
        _layers.FrameJoists();
        _layers._floor.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, "F1"));
        // A sheet item naming the title block "A0 Frames", which nothing in the model provides.
        var sheet = new AssemblyViewSheetConfigItem { AssemblieViewType = RevitAssemblyViewType.CreateSheet, TitleBlockName = "A0 Frames" };
        var configurations = Directory.CreateDirectory(GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath()).FullName;
        ApplicationData.SerializeXmlWithPath(new DefaultWorkShopmanager
            {
                ConfigurationName = "Frames",
                AssemblyViewsConfig = new AssemblyViewConfig { AssemblyViewConfigItems = new() { sheet } }
            },
            Path.Combine(configurations, "Frames.xml"));

        // The report window is WPF, which doesn't load under Mono: its items are read instead.
        Assert.Contains("PresentationFramework", Assert.ThrowsAny<TypeLoadException>(() => _layers.Run(nameof(cCreateAssembly))).Message);
        // LogItems is static and filled as the command runs. Contains allows other entries besides
        // the missing-title-block message.
        Assert.Contains(AssemblyErrorLoger.LogItems, x => x.Message == "Title block 'A0 Frames' was not found in current project.");
    }
}
