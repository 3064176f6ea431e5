/*
 * Tests the cOpenDimensioningPlane command, run through Core against a CopingModel. The
 * constructor adds a Detail view family type and a 10 by 6 floor, extruded 0.9 up from z = 0,
 * whose type has a single 0.9 structure layer. When a pick of the floor is queued, the command
 * must succeed and leave a new section view active, cropped to the floor's three sizes. When no
 * pick is queued, it returns Cancelled, keeps the active view and creates no section view.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Dimensioning;

/// <summary>cOpenDimensioningPlane on a floor 10 x 6, 0.9 thick: the view it opens, or none where the pick is cancelled.</summary>
public class OpenDimensioningPlaneTests
{
    private readonly CopingModel _model = new();
    private readonly Floor _floor;

    public OpenDimensioningPlaneTests()
    {
        var doc = _model.Document;
        doc.Add(new ViewFamilyType { ViewFamily = ViewFamily.Detail });
        var type = doc.Add(new FloorType());
        using (new ModelChange(doc))
            type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
            {
                new(0.9, MaterialFunctionAssignment.Structure, ElementId.InvalidElementId)
            }));
        _floor = new Floor { Category = Category.GetCategory(doc, BuiltInCategory.OST_Floors) };
        _floor.SetTypeId(type.Id);
        var corners = new[] { new XYZ(0, 0, 0), new XYZ(10, 0, 0), new XYZ(10, 6, 0), new XYZ(0, 6, 0) };
        // The profile joins the four corners in order, and (i + 1) % 4 closes the loop back to the
        // first corner.
        _floor.Geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(
            new[] { CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList()) }, XYZ.BasisZ, 0.9));
        doc.Add(_floor);
    }

    private Result Run()
    {
        // Runs the command by its name through Core and returns the Result that Core reports.
        var core = new Core { UiApp = _model.UiApp, Action = nameof(cOpenDimensioningPlane), TransactionName = "Dimensioning plane" };
        core.StartProtected();
        return core.Result;
    }

    [Fact]
    public void APickedFloorsPlaneOpensAsADetailViewCroppedToTheFloor()
    {
        _model.UiApp.ActiveUIDocument.Selection.AddPick(_floor.Id);

        Assert.Equal(Result.Succeeded, Run());

        var view = Assert.IsType<ViewSection>(_model.UiApp.ActiveUIDocument.ActiveView);
        var crop = view.CropBox;
        // The extents are rounded and sorted, so the check does not depend on which crop axis
        // holds the floor's length, width or thickness.
        var extents = new[] { crop.Max.X - crop.Min.X, crop.Max.Y - crop.Min.Y, crop.Max.Z - crop.Min.Z }.Select(d => System.Math.Round(d, 6)).OrderBy(d => d);
        Assert.Equal(new[] { 0.9, 6, 10 }, extents);
    }

    [Fact]
    public void ACancelledPickOpensNoView()
    {
        var before = _model.UiApp.ActiveUIDocument.ActiveView;

        Assert.Equal(Result.Cancelled, Run());

        Assert.Same(before, _model.UiApp.ActiveUIDocument.ActiveView);
        Assert.Empty(new FilteredElementCollector(_model.Document).OfClass(typeof(ViewSection)).ToElements());
    }
}
