/*
 * Checks two sheathing part operations on parts built in memory. PartsMerger joins the panels of a
 * divided part left to right where one sheet can hold them. OffsetAsSplitOfParts cuts a panel's
 * bottom off at the layout's offset. The merge tests share a part divided into two 4-wide, 8-high
 * panels with computed length and height parameters.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Merge;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.OffsetSplit;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using Xunit;

namespace GarveDex.Tests.Framing.Parts;

public class SheathingPartsTests
{
    /// <summary>
    /// The frame vectors are built from (0,-1,0), +X and +Z, so merging runs left to right along
    /// +X.
    /// </summary>
    private static readonly FrameVectors WallVectors = FrameVectors.Create(new XYZ(0, -1, 0), XYZ.BasisX, XYZ.BasisZ);

    /// <summary>
    /// A sheathing part divided into two panels side by side (x from 0 to 4 and 4 to 8, 0 to 8 high).
    /// </summary>
    private static (Document doc, Part sheathing) DividedSheathing()
    {
        var doc = new Document();
        var category = doc.Settings.Categories[BuiltInCategory.OST_Parts];
        var sheathing = doc.Add(new Part { Category = category });
        foreach (var (from, to) in new[] { (0.0, 4.0), (4.0, 8.0) })
        {
            var panel = doc.Add(new Part { Category = category });
            panel.SetSourceElementIds(new[] { sheathing.Id });
            panel.Geometry.Add(Box(from, to));
            // Each panel's computed length is its x span (4) and its height is 8. The merger can
            // read panel sizes from these values.
            panel.AddParameter(new Parameter(BuiltInParameter.DPART_LENGTH_COMPUTED, StorageType.Double, to - from));
            panel.AddParameter(new Parameter(BuiltInParameter.DPART_HEIGHT_COMPUTED, StorageType.Double, 8.0));
        }
        return (doc, sheathing);
    }

    private static Solid Box(double from, double to)
    {
        var corners = new[] { new XYZ(from, 0, 0), new XYZ(to, 0, 0), new XYZ(to, 0, 8), new XYZ(from, 0, 8) };
        var loop = CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList());
        return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisY, 0.05);
    }

    [Fact]
    public void PanelsSideBySideMergeIntoOneWhereTheSheetHoldsThem()
    {
        var (doc, sheathing) = DividedSheathing();

        // An 8 by 8 sheet holds both panels together, 4 + 4 = 8 by 8 high, so the merge succeeds
        // and one part remains.
        Assert.True(ModelChange.Made(doc, () => new PartsMerger().MergePartsLeftToRight(sheathing, new SheetDimensions { Width = 8, Length = 8 }, WallVectors)));

        Assert.Single(sheathing.GetAllParts());
    }

    [Fact]
    public void PanelsStayApartWhereTheSheetIsTooShortForBoth()
    {
        var (_, sheathing) = DividedSheathing();

        // A sheet length of 7 is shorter than the 8 the two panels need together. The merger
        // returns false and both panels stay.
        Assert.False(new PartsMerger().MergePartsLeftToRight(sheathing, new SheetDimensions { Width = 8, Length = 7 }, WallVectors));
        Assert.Equal(2, sheathing.GetAllParts().Count);
    }

    [Fact]
    public void BottomOffsetSplitsThePanelAlongALineAcrossItAtTheOffsetAndKeepsTheMainPart()
    {
        var doc = new Document();
        // The wall runs from x = 4 back to 0.
        var wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(new XYZ(4, 0, 0), XYZ.Zero)) });
        var panel = doc.Add(new Part { Category = doc.Settings.Categories[BuiltInCategory.OST_Parts] });
        panel.SetSourceElementIds(new[] { wall.Id });
        panel.Geometry.Add(Box(0.0, 4.0));

        // ApplyOffsetAsCutOff returns the part it keeps, which is the panel itself.
        var kept = ModelChange.Made(doc, () => new OffsetAsSplitOfParts(new FramingHost(wall)).ApplyOffsetAsCutOff(panel, new SheathingLayout { BottomSplitOffOffset = 0.5 }));

        Assert.Same(panel, kept);
        var division = Assert.Single(doc.Elements.OfType<PartMaker>());
        Assert.Equal(new[] { panel.Id }, division.DividedElementIds);
        var line = Assert.Single(division.DivisionCurves);
        // Both ends of the cut lie at z = 0.5, the bottom offset. The 4 long line spans the
        // panel's full width.
        Assert.All(new[] { line.GetEndPoint(0), line.GetEndPoint(1) }, p => Assert.Equal(0.5, p.Z, 6));
        Assert.Equal(4.0, line.Length, 6);
    }
}
