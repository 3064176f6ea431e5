/*
 * Tests drive the framing dimensioning code against an in-memory Revit model. The constructor
 * builds a detail view that looks at the XZ plane, and the helpers add boxes, studs and hand-made
 * measurements to the one shared document. Each test then measures faces or measurements and
 * asserts where the points, sides, offsets and dimensions end up. The smaller tests cover the
 * sorter's stacking offsets, the sort rules, diagonal totals, the measurement manager's joins and
 * side moves, element grouping, and joining across tabs. Two larger tests run a whole
 * configuration through ElementMeasurerGeneric and DimensionPersister, and then rebuild the group
 * with DimensionManager. xUnit makes a new instance for each test, so every test starts with a
 * fresh document and view.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;
using GarveDex.Geometry;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Dimensioning;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SortRules;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Tests.Geometry;
using GarveDex.Common.ValueProviders.Implementations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using GarveDex.Revit.FramingDimensioning.Common.Factories;
using GarveDex.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using GarveDex.Revit.FramingDimensioning.DataAccess.EntityRepository;
using System;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using Xunit;

namespace GarveDex.Tests.Dimensioning;

/// <summary>
/// Measuring elements at their faces in an elevation (right = X, up = Z, looking along +Y) and placing the
/// dimension lines beside them; smart dimensions: a configuration's rules measuring the elements of the view.
/// </summary>
public class MeasurementTests
{
    /// <summary>
    /// Box and Stud add their elements here, so references, the view and the dimensions all resolve
    /// against this one model.
    /// </summary>
    private readonly Document _document = new Document();
    private readonly View _view;

    public MeasurementTests()
    {
        // View right maps to +X and view up to +Z, and BasisZ = -Y makes the view look along +Y.
        // The cube from -10 to 10 holds every box and stud these tests build.
        var frame = Transform.Identity;
        frame.BasisX = XYZ.BasisX;
        frame.BasisY = XYZ.BasisZ;
        frame.BasisZ = -XYZ.BasisY;
        // The view is created inside a ModelChange, and that change is closed as soon as the view
        // exists.
        using (new ModelChange(_document))
            _view = ViewSection.CreateDetail(_document, ElementId.InvalidElementId,
                new BoundingBoxXYZ { Transform = frame, Min = new XYZ(-10, -10, -10), Max = new XYZ(10, 10, 10) });
    }

    /// <summary>
    /// Adds a family instance whose only geometry is one box solid. It then reads the solid back
    /// through get_Geometry with ComputeReferences on, so each face has a reference to the element.
    /// Each face is wrapped with a null transform and tagged with its element for the measurer.
    /// </summary>
    private (Element Element, List<FaceAndTransfom> Faces) Box(XYZ min, XYZ max)
    {
        var element = new FamilyInstance();
        element.Geometry.Add(SolidUtilitiesTests.Box(min, max));
        _document.Add(element);
        // Single fails the test if the geometry gives anything other than exactly one solid.
        var solid = element.get_Geometry(new Options { ComputeReferences = true }).OfType<Solid>().Single();
        return (element, solid.Faces.Cast<Face>().Select(f => new FaceAndTransfom(f, null) { Element = element }).ToList());
    }

    [Fact]
    public void ABoxIsMeasuredAtItsEdgesAndItsTotalsBecomeDimensionsOfItsSizes()
    {
        using var change = new ModelChange(_document);
        var (element, faces) = Box(XYZ.Zero, new XYZ(3, 1, 2));

        // The box is measured with a default rule, and its faces are joined by normal.
        FacesMeasurement measured = new Measurer(_view).MeasureFacesJoined(faces, element, new ElementMeasureRule());

        var dimensioner = new Dimensioner();
        // CreateDimension returns a collection, and Single checks that each total makes exactly
        // one dimension. The height alone is given the extra offset of 0.5.
        Dimension width = dimensioner.CreateDimension(_view, measured.TotalHorizontal).Single();
        Dimension height = dimensioner.CreateDimension(_view, measured.TotalVertical, 0.5).Single();
        // The box spans 0..3 in X and 0..2 in Z, so the width is 3 and the height is 2. Its depth
        // of 1 runs along the view direction and is not dimensioned.
        Assert.Equal(3, width.Value.Value, 6);
        Assert.Equal(2, height.Value.Value, 6);
        // Every reference of both dimensions points at the box element, because its faces were
        // read with ComputeReferences.
        Assert.All(width.References.Cast<Reference>().Concat(height.References.Cast<Reference>()), r => Assert.Equal(element.Id, r.ElementId));
        Assert.Equal(2, ((Line)width.Curve).Origin.Z, 6); // the width lies at the top, where the height ends
        Assert.Equal(-0.5, ((Line)height.Curve).Origin.X, 6); // the height lies at the left, moved out by the offset

        // each side that shows as a line is measured along its length; the faces along the view direction are not
        var lengths = measured.Measurements.Select(m => System.Math.Round(m.LastMeasure.DistanceTo(m.FirstMeasure), 6)).OrderBy(l => l);
        // Sorted lengths: the left and right faces are 2 tall, and the bottom and top faces are 3
        // wide.
        Assert.Equal(new[] { 2.0, 2.0, 3.0, 3.0 }, lengths);
        // A measurement with no points gives an empty list of dimensions.
        Assert.Empty(dimensioner.CreateDimension(_view, new Measurement(XYZ.BasisX, XYZ.BasisZ)));
    }

    [Fact]
    public void FacesOfOneNormalAreJoinedIntoOneMeasurementAndReferencesAtOnePlaceAreNotMeasuredTwice()
    {
        // These are two unit boxes along X, at 0..1 and 2..3, with a gap between them.
        var (element, low) = Box(XYZ.Zero, new XYZ(1, 1, 1));
        var (_, high) = Box(new XYZ(2, 0, 0), new XYZ(3, 1, 1));
        // Only the top faces are kept, one from each box, both at z = 1.
        var tops = low.Concat(high).Where(f => f.GetNormal().IsAlmostEqualTo(XYZ.BasisZ)).ToList();

        // The two tops share a normal, so they are joined into one measurement even though they
        // belong to different elements.
        Measurement joined = new Measurer(_view).MeasureFacesJoined(tops, element, new ElementMeasureRule()).Measurements.Single();
        // Segment keys are sorted along X: the first box gives its ends 0 and 1, and the second
        // gives 2 and 3.
        Assert.Equal(new[] { 0.0, 1.0, 2.0, 3.0 }, joined.MeasureSegments.Select(s => s.Key.X));

        // This point differs in Y and Z from the existing key at x = 1, yet it counts as the same
        // place. The count stays 4, and its reference is kept as a duplicate.
        joined.Add(new XYZ(1, 5, 7), new Reference(element));
        Assert.Equal(4, joined.MeasureSegments.Count);
        Assert.Single(joined.DuplicateReferences);
        // In this case the removal leaves only the outermost keys, 0 and 3.
        joined.RemoveSegmentsOnlyMeasureTwoReferencesClosestToStartEnd();
        Assert.Equal(new[] { 0.0, 3.0 }, joined.MeasureSegments.Select(s => s.Key.X));
    }

    /// <summary>
    /// Builds a measurement along +X, with side +Z, from (x0, 0, z) to (x1, 0, z), with both points
    /// referring to the element. The tests then read FirstMeasure and LastMeasure to see where the
    /// line was moved.
    /// </summary>
    private static Measurement Horizontal(double x0, double x1, double z, Element element)
    {
        var measurement = new Measurement(XYZ.BasisX, XYZ.BasisZ);
        measurement.Add(new XYZ(x0, 0, z), new Reference(element));
        measurement.Add(new XYZ(x1, 0, z), new Reference(element));
        return measurement;
    }

    [Fact]
    public void MeasurementsMovedToOneSideAreStackedOutwardAndOneOffsetOnItsOwnTakesItsManagersOffset()
    {
        var element = _document.Add(new FamilyInstance());
        var first = Horizontal(0, 1, 0, element);
        var second = Horizontal(0, 2, 0, element);
        var own = Horizontal(0, 3, 0, element);
        own.MoveToSideManager = new MoveToSideManager();
        own.MoveToSideManager.GetOffset(own); // one measurement of that manager lies there already

        var sorter = new MeasurementSorter(1, 2, 10); // base offset 1, then 2 more each, at scale 10
        var side = new XYZ(0, 0, 5);
        // first and second are moved to z = 5 together, and each is pushed out along +Z.
        sorter.MoveToSide(new[] { first, second }, 0.1, new StandardSideProvider(side), (s, m) => new Offset(XYZ.BasisZ));
        sorter.MoveToSide(new[] { own }, 0.1, new StandardSideProvider(side), (s, m) => new Offset(XYZ.BasisZ, true));

        // first takes the first slot: 5 + 0.1 * 1 * 10 = 6. second is next in the stack at 1 + 2 =
        // 3 units, so 5 + 0.1 * 3 * 10 = 8.
        Assert.Equal(5 + 0.1 * 1 * 10, first.FirstMeasure.Z, 6);
        Assert.Equal(5 + 0.1 * 3 * 10, second.FirstMeasure.Z, 6);
        // own also lands in the second slot, 8, even though it was moved in its own call. Its
        // manager had already counted one measurement, and its Offset is flagged true.
        Assert.Equal(5 + 0.1 * 3 * 10, own.FirstMeasure.Z, 6);
        // Moving shifts the line only across its direction, so second still ends at x = 2.
        Assert.Equal(2, second.LastMeasure.X, 6);
    }

    [Fact]
    public void AlignedGroupedMeasurementsShareTheirSidesOffsetAndTheNextOnEachOfTheirSidesLiesBeyondThem()
    {
        var element = _document.Add(new FamilyInstance());
        // Each grouped measurement sets both AppliesToGroupedElement and AlignGrouped, the two
        // flags this test relies on for sharing a side's offset.
        Measurement Grouped(double z)
        {
            var measurement = Horizontal(0, 1, z, element);
            measurement.AppliesToGroupedElement = true;
            measurement.SplitSettings = new SplitDimensionOnEqualitySettings { AlignGrouped = true };
            return measurement;
        }
        var sorter = new MeasurementSorter(1, 2, 10);
        var sides = new SideProviderByCenter(new XYZ(0, 0, -1), new XYZ(0, 0, 9)); // the bottom and the top
        // Offsets point away from the elements: up for the top side and down for the bottom side.
        Offset Outward(XYZ side, Measurement m) => new Offset(side.Z > 0 ? XYZ.BasisZ : -XYZ.BasisZ);
        // The measurements at z 6 and 7 go to the top side at 9, and the one at z 1 goes to the
        // bottom side at -1.
        var top = new[] { Grouped(6), Grouped(7) };
        var bottom = Grouped(1);
        sorter.MoveToSide(top.Append(bottom), 0.1, sides, Outward);
        // Both top measurements share the first slot, 9 + 1 = 10, instead of stacking. The bottom
        // one gets its own first slot, -1 - 1 = -2.
        Assert.All(top, m => Assert.Equal(9 + 0.1 * 1 * 10, m.FirstMeasure.Z, 6));
        Assert.Equal(-1 - 0.1 * 1 * 10, bottom.FirstMeasure.Z, 6);

        // Plain measurements moved later stack beyond the grouped ones, 1 + 2 = 3 units out, at 12
        // on top and -4 below.
        var nextTop = Horizontal(0, 2, 6, element);
        var nextBottom = Horizontal(0, 2, 1, element);
        sorter.MoveToSide(new[] { nextTop, nextBottom }, 0.1, sides, Outward);
        Assert.Equal(9 + 0.1 * 3 * 10, nextTop.FirstMeasure.Z, 6);
        Assert.Equal(-1 - 0.1 * 3 * 10, nextBottom.FirstMeasure.Z, 6);
    }

    [Fact]
    public void SortRulesPlaceAMeasurementAtTheTotalsEndChosenOrNearestToIt()
    {
        var element = _document.Add(new FamilyInstance());
        // The vertical total runs along Z from 0 to 4 at x = 0, and its side is +X.
        var verticalTotal = new Measurement(XYZ.BasisZ, XYZ.BasisX);
        verticalTotal.Add(new XYZ(0, 0, 0), new Reference(element));
        verticalTotal.Add(new XYZ(0, 0, 4), new Reference(element));
        var rule = new StandardMeasurementSortRule();

        var top = Horizontal(1, 2, 1, element);
        // Top puts the horizontal measurement at the total's upper end, z = 4, facing +Z.
        rule.HorizontalSort(top, VerticalDirection.Top, verticalTotal);
        Assert.Equal(4, top.FirstMeasure.Z, 6);
        Assert.True(top.Direction.IsAlmostEqualTo(XYZ.BasisZ));

        var nearBottom = Horizontal(1, 2, 1, element);
        // ByElement chooses the end nearer the measurement. It sits at z = 1, which is closer to 0
        // than to 4, so it moves to z = 0 and faces -Z.
        rule.HorizontalSort(nearBottom, VerticalDirection.ByElement, verticalTotal);
        Assert.Equal(0, nearBottom.FirstMeasure.Z, 6);
        Assert.True(nearBottom.Direction.IsAlmostEqualTo(-XYZ.BasisZ));

        // The provider gives the bottom point for the measurement now at z = 0, and the top point
        // for one at z = 6.
        var byCenter = new SideProviderByCenter(new XYZ(0, 0, -1), new XYZ(0, 0, 9));
        Assert.Equal(-1, byCenter.Provide(nearBottom).Z, 6);
        Assert.Equal(9, byCenter.Provide(Horizontal(1, 2, 6, element)).Z, 6);
    }

    [Fact]
    public void DiagonalTotalsRunCornerToCornerInTheModesChosen()
    {
        // The box is 3 wide and 3 tall in the view, so its diagonals run at 45 degrees.
        var (element, faces) = Box(XYZ.Zero, new XYZ(3, 1, 3));
        var measurable = new ElementWithFaceMeasure(new ElementOrLinkedElement(element, _document), faces, _view);

        IList<Measurement> Measure(TotalDiagonalDimensionMode mode) =>
            new DiagonalTotalElementsMeasurementStrategy(new MeasurementDetailsBase { TotalDiagonalDimensionMode = mode }, _view.RightDirection, _view.UpDirection)
                .Measure(new ElementMeasureBase[] { measurable });

        // Both gives the two diagonals, one from bottom to top and one from top to bottom.
        Assert.Equal(2, Measure(TotalDiagonalDimensionMode.Both).Count);
        // BottomToTop gives a single measurement tagged as a diagonal total. It has just two
        // segment points, the corners (0,0,0) and (3,0,3), and is ordered along (1,0,1)
        // normalized.
        Measurement bottomToTop = Measure(TotalDiagonalDimensionMode.BottomToTop).Single();
        Assert.Equal("DiagonalTotalInTab", bottomToTop.Tag);
        Assert.Equal(2, bottomToTop.MeasureSegments.Count);
        Assert.True(bottomToTop.OrderDirection.IsAlmostEqualTo(new XYZ(1, 0, 1).Normalize()));
        Assert.Single(Measure(TotalDiagonalDimensionMode.TopToBottom));
    }

    /// <summary>A stud: a box standing along Z, of the structural framing category.</summary>
    private FamilyInstance Stud(double x)
    {
        // The location line runs up the middle of the box, at x + 0.1 and y 0.5, from z 0 to 3.
        // The box is 0.2 wide in X, 1 deep in Y and 3 tall.
        var stud = new FamilyInstance
        {
            Category = new Category(BuiltInCategory.OST_StructuralFraming),
            Location = new LocationCurve(Line.CreateBound(new XYZ(x + 0.1, 0.5, 0), new XYZ(x + 0.1, 0.5, 3))),
        };
        stud.Geometry.Add(SolidUtilitiesTests.Box(new XYZ(x, 0, 0), new XYZ(x + 0.2, 1, 3)));
        _document.Add(stud);
        return stud;
    }

    /// <summary>
    /// Makes one MeasureRule for each category, storing the category as its numeric value. With no
    /// categories the configuration has no rules, and the modify test uses that to keep only the
    /// totals.
    /// </summary>
    private static MeasureConfiguration Configuration(params BuiltInCategory[] categories)
    {
        var configuration = new MeasureConfiguration { Name = "Studs" };
        configuration.Rules.AddRange(categories.Select(c => new MeasureRule { Category = (long)c }));
        return configuration;
    }

    /// <summary>
    /// Shows each dimension as its segment values joined by spaces, or as its single value when it
    /// has no segments, with one decimal. It then sorts these strings and joins them with commas,
    /// so the asserts do not depend on the order the dimensions were made in.
    /// </summary>
    private static string Values(IEnumerable<Dimension> dimensions) => string.Join(", ", dimensions.Select(d => d.NumberOfSegments > 0
        ? string.Join(" ", d.Segments.Cast<DimensionSegment>().Select(s => s.Value.Value.ToString("0.0")))
        : d.Value.Value.ToString("0.0")).OrderBy(v => v));

    /// <summary>
    /// Each call builds a new measurer wired to the test view and document through QuickProviders.
    /// </summary>
    private ElementMeasurerGeneric SmartMeasurer() =>
        new ElementMeasurerGeneric(new Measurer(_view), new Dimensioner(), new QuickProvider<View>(_view), new QuickProvider<Document>(_document));

    [Fact]
    public void AConfigurationsRuleDimensionsTheStudsOfItsCategoryInOneChainWithTheTotalsKeptAsAGroup()
    {
        // The studs span x 0..0.2 and 2..2.2, and each stands 3 tall.
        var studs = new[] { Stud(0), Stud(2) };
        var configuration = Configuration(BuiltInCategory.OST_StructuralFraming);
        var parameters = new EmptyAvailableParametersProvider();
        // Groups are stored on the view element under a schema named DimensionRepository, keyed by
        // each group's ID.
        var groups = new DimensionGroupEntityRepository(new QuickProvider<Element>(_view), new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")), g => g.ID);

        IList<Dimension> dimensions;
        Guid groupId;
        // Measuring and saving run in one transaction, so both the dimensions and the group exist
        // once it commits.
        using (var transaction = new Transaction(_document, "Dimension"))
        {
            transaction.Start();
            dimensions = SmartMeasurer().MeasureElements(studs.Select(s => new ElementOrLinkedElement(s, _document)),
                new SystemMeasurementInfoFactoryByConfiguration(configuration, new QuickProvider<Document>(_document), new QuickProvider<View>(_view), parameters),
                new MeasurementManagerFactoryByConfig(new QuickProvider<View>(_view)).Create(configuration.Settings), parameters, out _, out _);
            // SaveDimensions returns the new group's id, which is used below to read the group
            // back.
            groupId = new DimensionPersister(configuration, groups).SaveDimensions(dimensions, studs.Select(s => new ElementOrLinkedElement(s, _document).GetElementAndDocument()), true);
            transaction.Commit();
        }

        // The chain measures stud, gap, stud: 0.2, then 2 - 0.2 = 1.8, then 0.2. The horizontal
        // total spans 0 to 2.2, and the vertical total is the studs' height of 3.
        Assert.Equal("0.2 1.8 0.2, 2.2, 3.0", Values(dimensions));
        // each dimension keeps the settings it was made with: the chain is no total, the others are
        var settings = new DimensionSettingsPersister();
        // Ordered by segment count, descending, the three-segment chain comes first and the two
        // totals follow.
        Assert.Equal(new[] { false, true, true }, dimensions.OrderBy(d => -d.NumberOfSegments).Select(d => settings.Provide(d).IsTotalDimension));
        // the run is kept as a group on the view, and each dimension knows its group
        DimensionGroup group = groups.Get(groupId.ToString()).Value;
        Assert.Equal(dimensions.Select(d => d.Id.Value), group.Dimensions);
        Assert.Equal(studs.Select(s => s.Id.Value), group.ElementsInDocument.Select(e => e.ElementId));
        // The first dimension carries the group id as its own stored entity, which links it back
        // to the group.
        Assert.Equal(groupId.ToString(), new EntityRepository<string>(new QuickProvider<Element>(dimensions[0]), Guid.Parse).Get().Single());

        // modifying the group with another configuration measures its elements again, as a new group
        var totalsOnly = Configuration();
        // Picking any one dimension is enough to find its group, through the group id stored on
        // that dimension.
        var picked = dimensions[0];
        using (var transaction = new Transaction(_document, "Modify"))
        {
            transaction.Start();
            new DimensionManager(new EntityRepository<string>(new QuickProvider<Element>(picked), Guid.Parse), groups, null, null, null)
                .Update(totalsOnly, SmartMeasurer(), new ElementMeasureBuilderByConfigurationFactory(null, parameters, new QuickProvider<Document>(_document), new QuickProvider<View>(_view)), parameters);
            transaction.Commit();
        }
        // Update deletes all the old dimensions before measuring again.
        Assert.All(dimensions, d => Assert.Null(_document.GetElement(d.Id)));
        // Exactly one group is left, the new one, and it points at the new configuration's ID.
        DimensionGroup modified = groups.Get().Single();
        Assert.Equal(totalsOnly.ID, modified.ConfigID);
        // Without rules, only the horizontal and vertical totals are made again.
        Assert.Equal("2.2, 3.0", Values(modified.Dimensions.Select(id => (Dimension)_document.GetElement(new ElementId(id)))));
    }

    [Fact]
    public void WithIntersectedTextMovedOutTheTextsOfAChainsCloseSegmentsAreLaidOutInARowOffTheLine()
    {
        // This is a linear dimension type with its text style set: Arial, a size of 3/32 inch
        // given in feet as 3/32/12, a width scale of 1, and no bold, italic or underline.
        var type = _document.Add(new DimensionType { StyleType = DimensionStyleType.Linear });
        type.AddParameter(new Parameter(BuiltInParameter.TEXT_FONT, StorageType.String, "Arial"));
        type.AddParameter(new Parameter(BuiltInParameter.TEXT_SIZE, StorageType.Double, 3.0 / 32 / 12));
        type.AddParameter(new Parameter(BuiltInParameter.TEXT_WIDTH_SCALE, StorageType.Double, 1.0));
        foreach (var style in new[] { BuiltInParameter.TEXT_STYLE_BOLD, BuiltInParameter.TEXT_STYLE_ITALIC, BuiltInParameter.TEXT_STYLE_UNDERLINE })
            type.AddParameter(new Parameter(style, StorageType.Integer, 0));
        var studs = new[] { Stud(0), Stud(2) };
        var configuration = Configuration(BuiltInCategory.OST_StructuralFraming);
        // The flag is set on the configuration's settings and is also passed to MeasureElements by
        // name.
        configuration.Settings.TotalMeasureDetails.MoveOutIntersectedDimensionText = true;
        var parameters = new EmptyAvailableParametersProvider();

        IList<Dimension> dimensions;
        using (new ModelChange(_document))
        {
            _view.Scale = 200; // at this scale each text is wider than the chain's segments
            dimensions = SmartMeasurer().MeasureElements(studs.Select(s => new ElementOrLinkedElement(s, _document)),
                new SystemMeasurementInfoFactoryByConfiguration(configuration, new QuickProvider<Document>(_document), new QuickProvider<View>(_view), parameters),
                new MeasurementManagerFactoryByConfig(new QuickProvider<View>(_view)).Create(configuration.Settings), parameters, out _, out _,
                moveOutIntersectedDimensionText: configuration.Settings.TotalMeasureDetails.MoveOutIntersectedDimensionText);
        }

        // The stud chain is the only dimension with three segments.
        var chain = dimensions.Single(d => d.NumberOfSegments == 3);
        var texts = chain.Segments.Cast<DimensionSegment>().Select(s => s.TextPosition).ToList();
        // Every segment text sits more than 0.1 above the chain's line. The texts follow one
        // another in X in segment order, each more than 1 from the next.
        Assert.All(texts, t => Assert.True(t.Z > chain.Origin.Z + 0.1));
        Assert.True(texts[0].X < texts[1].X - 1 && texts[1].X < texts[2].X - 1);
    }

    /// <summary>
    /// Works like Horizontal but takes any direction, side and number of points, with each point
    /// referring to the element.
    /// </summary>
    private Measurement Along(XYZ direction, XYZ side, Element element, params XYZ[] points)
    {
        var measurement = new Measurement(direction, side);
        foreach (var point in points)
        {
            measurement.Add(point, new Reference(element));
        }
        return measurement;
    }

    [Fact]
    public void TheManagerMovesMeasurementsToTheSidesChosenJoinsThemToTheTotalsAsAskedAndDropsRepeats()
    {
        var element = _document.Add(new FamilyInstance());
        // The sorter is given offsets of 1, 1 and 1.
        var manager = new MeasurementManager(_view.RightDirection, _view.UpDirection, new MeasurementSorter(1, 1, 1), _view);
        // The horizontal total runs 0..5 along X, and the vertical total runs 0..4 along Z.
        manager.AddTotal(Along(XYZ.BasisX, XYZ.BasisZ, element, new XYZ(0, 0, 0), new XYZ(5, 0, 0)));
        manager.AddTotal(Along(XYZ.BasisZ, XYZ.BasisX, element, new XYZ(0, 0, 0), new XYZ(0, 0, 4)));
        var first = Along(XYZ.BasisX, XYZ.BasisZ, element, new XYZ(1, 0, 2), new XYZ(2, 0, 2));
        // In First mode the measurement is joined only to the start of its total, so it gains 0
        // but not 5.
        first.AddTotalMeasurementsMode = AddTotalMeasurementMode.First;
        // Left at its default mode, this measurement gains both ends of the horizontal total, 0
        // and 5.
        var both = Along(XYZ.BasisX, XYZ.BasisZ, element, new XYZ(1, 0, 1), new XYZ(3, 0, 1));
        // The vertical measurement is joined to the vertical total and gains 0 and 4.
        var vertical = Along(XYZ.BasisZ, XYZ.BasisX, element, new XYZ(2, 0, 1), new XYZ(2, 0, 3));
        // The fourth measurement has the same two points as first.
        manager.AddRange(new[] { first, both, vertical, Along(XYZ.BasisX, XYZ.BasisZ, element, new XYZ(1, 0, 2), new XYZ(2, 0, 2)) });
        Assert.Equal(3, manager.UniqueMeasurements.Count()); // the last one measures what the first does

        manager.JoinAllToTotals();
        Assert.Equal(new[] { 0.0, 1.0, 2.0 }, first.MeasureSegments.Select(s => s.Key.X));
        Assert.Equal(new[] { 0.0, 1.0, 3.0, 5.0 }, both.MeasureSegments.Select(s => s.Key.X));
        Assert.Equal(new[] { 0.0, 1.0, 3.0, 4.0 }, vertical.MeasureSegments.Select(s => s.Key.Z));

        // With Left and Bottom, the horizontal measurement goes to the bottom end of the vertical
        // total, z 0. The vertical measurement goes to the left end of the horizontal total, x 0.
        manager.MoveToSides(new[] { first, vertical }, null, HorizontalDirection.Left, VerticalDirection.Bottom);
        Assert.Equal(0, first.FirstMeasure.Z, 6);
        Assert.Equal(0, vertical.FirstMeasure.X, 6);
        // Top puts the measurement at the vertical total's upper end, z 4.
        manager.MoveToSides(new[] { both }, null, HorizontalDirection.Right, VerticalDirection.Top);
        Assert.Equal(4, both.FirstMeasure.Z, 6);
        // Moving the other measurements leaves the horizontal total still ending at 5.
        Assert.Equal(5, manager.GetHorizontalTotal().LastMeasure.X, 6);
    }

    [Fact]
    public void ElementsFallInTheGroupsOfTheirKind()
    {
        var host = _document.Add(new Wall());
        int Group(Element element) => ElementGroupingByMeasureConfig.GetGroupId(element);

        // Each case maps to its own group: a structural column category, a location line, a host
        // face, a host, or a plain family instance.
        Assert.Equal((int)ViewRuleGroupId.Columns, Group(new FamilyInstance { Category = new Category(BuiltInCategory.OST_StructuralColumns) }));
        Assert.Equal((int)ViewRuleGroupId.LineBased, Group(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, XYZ.BasisX)) }));
        Assert.Equal((int)ViewRuleGroupId.PointFaceBased, Group(new FamilyInstance { HostFace = new Reference(host) }));
        Assert.Equal((int)ViewRuleGroupId.HostedPointBaseDetails, Group(new FamilyInstance { Host = host }));
        Assert.Equal((int)ViewRuleGroupId.PointBasedElement, Group(new FamilyInstance()));
        // A wall is not a family instance and gets -1, meaning no group.
        Assert.Equal(-1, Group(host));
    }

    [Fact]
    public void ARulesMeasurementsFromItsDifferentTabsAreJoinedWhereTheyLieOnOneSideOnly()
    {
        var element = _document.Add(new FamilyInstance());
        // Every info carries rule category 7, so all three belong to one rule. Each holds one
        // measurement one unit long, starting at x.
        MeasurementInfo Info(ElementViewType position, VerticalDirection side, double x)
        {
            var info = new MeasurementInfo { RuleCategory = 7, ElementPositionInView = position, VerticalSide = side };
            info.Measurements.Add(Along(XYZ.BasisX, XYZ.BasisZ, element, new XYZ(x, 0, 0), new XYZ(x + 1, 0, 0)));
            return info;
        }
        var vertical = Info(ElementViewType.Vertical, VerticalDirection.Top, 0);
        var horizontal = Info(ElementViewType.Horizontal, VerticalDirection.Top, 5);
        // The Section tab is the only one on the bottom side.
        var bottom = Info(ElementViewType.Section, VerticalDirection.Bottom, 9);
        var system = new SystemMeasurementInfo { MeasureInfos = { vertical, horizontal, bottom } };

        // The vertical and horizontal tabs both lie on the top, so horizontal's measurement is
        // merged into vertical's, giving keys 0, 1, 5 and 6, and horizontal is left empty. The
        // bottom one has no partner on its side and stays as it was.
        new JoinSameRuleDifferentTabsOnRespectiveSides(SmartMeasurer(), null).Join(system);

        Assert.Equal(new[] { 0.0, 1.0, 5.0, 6.0 }, vertical.Measurements.Single().MeasureSegments.Select(m => m.Key.X));
        Assert.Empty(horizontal.Measurements);
        Assert.Single(bottom.Measurements);
    }
}
