/*
 * Tests the solid helpers: finding where a line meets a solid's faces, clipping a line to a solid,
 * collecting an element's solids, finding the centre of those solids, and drawing model curves.
 * `Box` builds the axis-aligned boxes that the tests share, and it is internal so other test
 * classes can use it too.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using Xunit;

namespace GarveDex.Tests.Geometry;

public class SolidUtilitiesTests
{
    /// <summary>
    /// Extrudes the square outline at min.Z up by the height, so max must be above min on every
    /// axis.
    /// </summary>
    internal static Solid Box(XYZ min, XYZ max)
    {
        var loop = CurveLoop.Create(new List<Curve>
        {
            Line.CreateBound(min, new XYZ(max.X, min.Y, min.Z)),
            Line.CreateBound(new XYZ(max.X, min.Y, min.Z), new XYZ(max.X, max.Y, min.Z)),
            Line.CreateBound(new XYZ(max.X, max.Y, min.Z), new XYZ(min.X, max.Y, min.Z)),
            Line.CreateBound(new XYZ(min.X, max.Y, min.Z), min)
        });
        return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisZ, max.Z - min.Z);
    }

    [Fact]
    public void LineThroughABoxMeetsTheFacesItCrossesAndIsClippedToTheInside()
    {
        var box = Box(XYZ.Zero, new XYZ(2, 2, 2));
        var line = Line.CreateBound(new XYZ(-1, 1, 1), new XYZ(5, 1, 1));

        var hits = IntersectionUtils.FindIntersectionsWithFaces(box, line);
        // The line runs along y 1, z 1 from x -1 to 5, so it enters the box at x 0 and leaves at x
        // 2.
        Assert.Equal(new[] { 0.0, 2.0 }, hits.Select(h => h.Point.X).OrderBy(x => x).Select(x => System.Math.Round(x, 6)));
        // Passing true as the last argument reduces the result to one hit.
        Assert.Single(IntersectionUtils.FindIntersectionsWithFaces(box, line, null, true));

        var moved = IntersectionUtils.FindIntersectionsWithFaces(box, line, Transform.CreateTranslation(new XYZ(1, 0, 0)));
        // With a translation of 1 along x, both hits move by 1, to 3 and 4... to 1 and 3.
        Assert.Equal(new[] { 1.0, 3.0 }, moved.Select(h => h.Point.X).OrderBy(x => x).Select(x => System.Math.Round(x, 6)));

        var inside = SolidUtilities.ClipBySolid(box, line);
        // The part of the line inside the box runs from x 0 to x 2, a length of 2.
        Assert.Equal(2, inside.Single().Length, 6);
        Assert.Empty(IntersectionUtils.FindIntersectionsWithFaces(box, Line.CreateBound(new XYZ(-1, 5, 1), new XYZ(5, 5, 1))));
    }

    [Fact]
    public void ElementSolidsSkipDoorsOnRequestAndCenterOnTheirBox()
    {
        var doc = new Document();
        var wall = doc.Add(new Wall());
        wall.Geometry.Add(Box(XYZ.Zero, new XYZ(4, 2, 2)));
        var door = doc.Add(new FamilyInstance { Category = doc.Settings.Categories[BuiltInCategory.OST_Doors] });
        door.Geometry.Add(Box(XYZ.Zero, new XYZ(1, 1, 1)));

        Assert.Single(SolidUtilities.GetSolids(door, false));
        // The door is returned when doors are not skipped and dropped when they are.
        Assert.Empty(SolidUtilities.GetSolids(door, true));
        Assert.True(SolidUtilities.ComputeCenterBySolids(new List<Element> { wall }).IsAlmostEqualTo(new XYZ(2, 1, 1)));
        // The box of 4 by 2 by 2 centres at (2, 1, 1); a wall with no geometry gives null.
        Assert.Null(SolidUtilities.ComputeCenterBySolids(new List<Element> { doc.Add(new Wall()) }));
    }

    [Fact]
    public void DrawingALineOrAPointAddsModelCurvesToTheDocument()
    {
        var doc = new Document();
        // The change is held open for the whole test, since drawing adds elements to the document.
        using var change = new ModelChange(doc);
        var curve = DrawUtils.DrawLine(doc, XYZ.Zero, new XYZ(0, 0, 3));
        Assert.True(curve.GeometryCurve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(0, 0, 3)));

        DrawUtils.DrawPoint(doc, new XYZ(1, 1, 1), 0.5);
        // The drawn line accounts for one model curve, so the point adds three.
        Assert.Equal(4, doc.Elements.OfType<ModelCurve>().Count());
    }
}
