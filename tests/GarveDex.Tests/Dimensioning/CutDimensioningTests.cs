/*
 * Tests parts of automatic dimensioning: grouping cuts by position priority and finding the two
 * edges farthest apart along a direction in a section view. It also covers ordering faces along a
 * direction and choosing the main element of an assembly. Geometry comes from boxes built by the
 * solid test helper.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry.DataClasses;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Utils;
using GarveDex.Tests.Geometry;
using GarveDex.WorkshopDrawings.TextNote;
using Xunit;
using View = Autodesk.Revit.DB.View;

namespace GarveDex.Tests.Dimensioning;

/// <summary>
/// The global geometry dimensioning of cuts: which cuts a dimension of each priority takes, and the edges it
/// measures between.
/// </summary>
public class CutDimensioningTests
{
    /// <summary>
    /// A cut of no particular type at the given positions, with no faces; the cuts in these tests
    /// differ only in their position flags.
    /// </summary>
    private static CutInfoDimensionInfo Cut(PositionType position) =>
        new CutInfoDimensionInfo(new CutInfo(TypeOfCut.INVALID, position), new List<FaceAndReference>(), null);

    [Fact]
    public void CutsAreGroupedByTheFirstPriorityTheirPositionsAllow()
    {
        var forge = Cut(PositionType.ForgeCenterLine | PositionType.TopEdge);
        var top = Cut(PositionType.TopEdge);
        var topAndRightFace = Cut(PositionType.TopEdge | PositionType.RightFace);
        var rightFace = Cut(PositionType.RightFace);
        var bottom = Cut(PositionType.BottomEdge);

        // With the default config the order is forge center line, top edge, right face, bottom
        // edge. A cut with several flags lands in the earliest group one of its flags matches, so
        // forge goes to group 0 and topAndRightFace joins top.
        var groups = new CutSorter(new List<CutInfoDimensionInfo> { forge, top, topAndRightFace, rightFace, bottom }).Group(new CutSorterConfig());

        Assert.Equal(4, groups.Count);
        Assert.Equal(new[] { forge }, groups[0]);
        Assert.Equal(new[] { top, topAndRightFace }, groups[1]);
        Assert.Equal(new[] { rightFace }, groups[2]);
        Assert.Equal(new[] { bottom }, groups[3]);

        // the left-right order measures bottom edges before top edges
        var leftRight = new CutSorter(new List<CutInfoDimensionInfo> { top, bottom }).Group(new CutSorterConfig(true));
        Assert.Equal(new[] { bottom }, leftRight[0]);
        Assert.Equal(new[] { top }, leftRight[1]);
    }

    [Fact]
    public void TheEdgeFinderFindsTheEdgesLyingFarthestApartAlongTheSearchDirection()
    {
        var document = new Document();
        var frame = Transform.Identity;
        // The view's right is world X and its up is world Z, so the search along X runs across the
        // box's length.
        frame.BasisX = XYZ.BasisX;
        frame.BasisY = XYZ.BasisZ;
        frame.BasisZ = -XYZ.BasisY;
        using var change = new ModelChange(document);
        View view = ViewSection.CreateDetail(document, ElementId.InvalidElementId,
            new BoundingBoxXYZ { Transform = frame, Min = new XYZ(-10, -10, -10), Max = new XYZ(10, 10, 10) });
        // The box spans x from 1 to 4; the expected edges lie at those two values.
        var box = SolidUtilitiesTests.Box(new XYZ(1, 0, 0), new XYZ(4, 1, 2));

        Edge first = null, last = null;
        new EdgeFinder(view, null, box.Faces.Cast<Face>().ToList(), true, XYZ.BasisX).GetMostDistantEdges(ref first, ref last);

        // The first edge lies at the larger x, 4, and the last at 1; each is checked at its
        // curve's midpoint.
        Assert.Equal(4, first.AsCurve().Evaluate(0.5, true).X, 6);
        Assert.Equal(1, last.AsCurve().Evaluate(0.5, true).X, 6);
    }

    [Fact]
    public void FacesSortedWithoutPriorityFacesComeInTheirOrderAlongTheDirection()
    {
        var document = new Document();
        var element = document.Add(new FamilyInstance());
        var near = new FaceAndReference(new Reference(element), new XYZ(1, 0, 0));
        var far = new FaceAndReference(new Reference(element), new XYZ(3, 0, 0));

        // No priority faces are passed; the result puts the face at x=3 before the one at x=1
        // along +X.
        var sorted = new FaceSortComaparer(new List<FaceAndReference> { near, far }).Sort(document, XYZ.BasisX, null);

        Assert.Equal(new[] { far, near }, sorted);
    }

    [Fact]
    public void TheMainElementToDimensionIsTheLargestOfAnAssemblysCategoriesOtherThanRebar()
    {
        var document = new Document();
        var view = document.Add(new ViewSection());
        // Each element is a one-by-one box whose length along X is the given size, so size alone
        // makes one element larger than another.
        ElementOrLinkedElement Element(BuiltInCategory category, double size)
        {
            var element = new FamilyInstance { Category = Category.GetCategory(document, category) };
            element.Geometry.Add(SolidUtilitiesTests.Box(XYZ.Zero, new XYZ(size, 1, 1)));
            return new ElementOrLinkedElement(document.Add(element), document);
        }

        var beam = Element(BuiltInCategory.OST_StructuralFraming, 3);
        var wall = Element(BuiltInCategory.OST_Walls, 5);
        var rebar = Element(BuiltInCategory.OST_Rebar, 9);

        // The rebar is largest at 9 yet is passed over; among the rest the wall at 5 beats the
        // beam at 3, and without the wall the beam wins.
        Assert.Same(wall.Instance, new AssemblyDimensionManager().GetMainElement(new[] { beam, wall, rebar }, view));
        Assert.Same(beam.Instance, new AssemblyDimensionManager().GetMainElement(new[] { beam, rebar }, view));
    }
}
