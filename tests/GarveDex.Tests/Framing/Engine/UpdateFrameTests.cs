using System;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

/// <summary>
/// The frame's update on the floor of <see cref="FrameLayersTests"/> framed with a row of noggings (<see cref="NoggingRow"/>).
/// </summary>
public class UpdateFrameTests : IDisposable
{
    private readonly FrameLayersTests _layers = new();

    private readonly FamilyInstance[] _joists;

    public UpdateFrameTests() => _joists = _layers.FrameJoists(NoggingRow);

    /// <summary>
    /// A row of noggings 3 over the joists' bottom: the floor framed so has plates along it at y 0.075 and 5.925, joists
    /// across it at x 0.075, 2, 4, 6, 8 and 9.925 from y 0.15 to 5.85, and a nogging at y 3.15 from x 0.15 to 9.85.
    /// </summary>
    internal static void NoggingRow(FrameConfigurationInfo config) => config.NoggingsConfiguration.Noggings.Add(
        new NoggingInfo { InsertNoggings = true, Array1 = new ArrayNoggings(ArrayFromTopBottom.FromBottom) { Number = 1, Offset = 3 } });

    public void Dispose() => _layers.Dispose();

    /// <summary>The members in the document: where each starts and ends (x, y), those along the floor (plates, noggings) first.</summary>
    internal static (double, double, double, double)[] Members(Document doc) => doc.Elements.OfType<FamilyInstance>()
        .Select(x => ((LocationCurve)x.Location).Curve).Select(x => (x.GetEndPoint(0), x.GetEndPoint(1)))
        .Select(x => (Math.Round(x.Item1.X, 3), Math.Round(x.Item1.Y, 3), Math.Round(x.Item2.X, 3), Math.Round(x.Item2.Y, 3)))
        .OrderBy(x => x.Item2 == x.Item4 ? 0 : 1).ThenBy(x => x.Item2).ThenBy(x => x.Item1).ToArray();

    [Fact]
    public void UpdatingTheFrameOfAFloorMadeLongerLaysItsPlatesJoistsAndNoggingsToTheNewEdgeAtItsSpacing()
    {
        var corners = new[] { new XYZ(0, 0, 0), new XYZ(14, 0, 0), new XYZ(14, 6, 0), new XYZ(0, 6, 0) };
        _layers._floor.Geometry.Clear();
        _layers._floor.Geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(
            new[] { CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList()) }, XYZ.BasisZ, 0.9));

        Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, _layers.Run(nameof(cUpdateFrame)));

        var members = Members(_layers._model.Document);
        Assert.Equal(new[] { (0.0, 0.075, 14.0, 0.075), (0.15, 3.15, 13.85, 3.15), (0, 5.925, 14, 5.925) }, members.Take(3));
        Assert.Equal(new[] { 0.075, 2, 4, 6, 8, 10, 12, 13.925 }, members.Skip(3).Select(x => x.Item1));
    }

    [Fact]
    public void JoistsMovedDeletedRestoredOrAddedByMaxSpacingStayAsTheyAreThroughALaterUpdate()
    {
        var doc = _layers._model.Document;
        var laid = Members(doc);
        void Picks(params Element[] elements) => elements.ToList().ForEach(x => _layers._model.UiApp.ActiveUIDocument.Selection.AddPick(x.Id));
        void UpdatedUnchanged()
        {
            var before = Members(doc);
            Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, _layers.Run(nameof(cUpdateFrame)));
            Assert.Equal(before, Members(doc));
        }

        Picks(_joists[3]);
        _layers.Run(nameof(cDeleteElements));
        Picks(_joists[1]);
        using (SortAndCope.CopingModel.Answer(true, (MoveStudService.DistanceKey, "152.4")))
            _layers.Run(nameof(Revit.FloorPlus.Commands.Studs.cMoveStuds));
        Assert.Equal(new[] { 0.075, 2.5, 4, 8, 9.925 }, Members(doc).Skip(3).Select(x => x.Item1));
        UpdatedUnchanged();

        Picks(_joists[1]);
        _layers.Run(nameof(Revit.FloorPlus.Commands.Studs.cRestoreMovedStuds));
        _layers.Run(nameof(cRestoreDeletedElements));
        Assert.Equal(laid, Members(doc));
        UpdatedUnchanged();

        Picks(_joists[3]);
        _layers.Run(nameof(cDeleteElements));
        _layers.Run(nameof(cUpdateFrameByMaxSpacing));
        Assert.Equal(laid, Members(doc));
        UpdatedUnchanged();
    }
}
