/*
 * Tests that lay out and insert point details along hosts. A beam 10 long on X is the usual host.
 * SidePointRule gives a rule with offsets of 1 at both ends and separate start and end rotations,
 * and each test varies its direction, rule, count and spacing. Positions come either from
 * DetailsLayouter.LayoutPoints on the host's length and height curves, or from an inserter built
 * by the factories and read back from the document. Connection checks, fabrication hangers and a
 * two-beam host system are covered too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using GarveDex.Revit.InsertExtensions.Insertion;
using GarveDex.Revit.InsertExtensions.Insertion.Inserters;
using GarveDex.Revit.InsertExtensions.Model;
using GarveDex.Revit.InsertExtensions.Model.Base;
using GarveDex.Revit.InsertExtensions.Model.Connection;
using GarveDex.Revit.InsertExtensions.Model.Hosts;
using Xunit;
using Location = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace GarveDex.Tests.InsertCnc;

public class DetailInsertionTests
{
    /// <summary>
    /// A beam 10 ft long along X, 0.5 wide, from z 0 to 1, its location line at mid height.
    /// </summary>
    private static FamilyInstance Beam(Document doc, double start = 0)
    {
        // The beam is in the structural framing category, with its location line at z 0.5, which
        // is mid-height of the solid added next.
        var beam = doc.Add(new FamilyInstance
        {
            Category = doc.Settings.Categories[BuiltInCategory.OST_StructuralFraming],
            Location = new LocationCurve(Line.CreateBound(new XYZ(start, 0, 0.5), new XYZ(start + 10, 0, 0.5)))
        });
        // A corner of (start, -0.25, 0), length 10, width 0.5 and height 1 gives x from start to
        // start + 10, y from -0.25 to 0.25 and z from 0 to 1.
        beam.Geometry.Add(Box(new XYZ(start, -0.25, 0), 10, 0.5, 1));
        return beam;
    }

    /// <summary>
    /// Builds a rectangle in the plane through corner parallel to YZ, with width along Y and height
    /// along Z, and extrudes it along +X by length, so corner is the solid's lowest corner on every
    /// axis.
    /// </summary>
    private static Solid Box(XYZ corner, double length, double width, double height)
    {
        var profile = new CurveLoop();
        var a = corner;
        var b = corner + new XYZ(0, width, 0);
        var c = b + new XYZ(0, 0, height);
        var d = a + new XYZ(0, 0, height);
        profile.Append(Line.CreateBound(a, b));
        profile.Append(Line.CreateBound(b, c));
        profile.Append(Line.CreateBound(c, d));
        profile.Append(Line.CreateBound(d, a));
        return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { profile }, XYZ.BasisX, length);
    }

    /// <summary>
    /// A SidePoint rule placing details above the face, with offsets of 1 from both ends, rotation
    /// 0.1 at the start and 0.2 at the end; number and spacing go to FixedNumberInteger and
    /// FixedMaximalDistance.
    /// </summary>
    private static SDRule SidePointRule(LayoutDirection direction, LayoutRule layoutRule, int number, double spacing)
    {
        return new SDRule
        {
            PlacementType = DetailPlacementType.SidePoint,
            XAxis = new XAxisSettings
            {
                Location = Location.AboveFace, LayoutDirection = direction, LayoutRule = layoutRule,
                FixedNumberInteger = number, FixedMaximalDistance = spacing, StartOffset = 1, EndOffset = 1,
                StartLayoutRotate = 0.1, EndLayoutRotate = 0.2
            }
        };
    }

    /// <summary>
    /// Lays out points on a fresh beam without inserting anything and returns their locations; host
    /// is handed back so a test can check it as well.
    /// </summary>
    private static List<XYZ> Layout(SDRule rule, out ElementHost host)
    {
        var doc = new Document();
        host = ElementHost.GetObjectHost(Beam(doc), true);
        return new DetailsLayouter(host, rule, doc, null, null).LayoutPoints(host.LengthCurve, host.HeightCurve)
            .Select(p => p.LayoutLocation).ToList();
    }

    [Fact]
    public void DetailsGoFromTheStartOffsetAtTheSpacingOntoTheTopFaceOfTheBeam()
    {
        var doc = new Document();
        // Insertion changes the model, so it runs inside a ModelChange that commits when the test
        // ends.
        using var change = new ModelChange(doc);
        var beam = Beam(doc);
        var detailType = doc.Add(new FamilySymbol { Name = "Stiffener" });
        var rule = SidePointRule(LayoutDirection.StartAtStartPoint, LayoutRule.ByTotalNumber_and_maxDist, 1, 4);
        // Details are read back below by this type id, which keeps the beam itself out of the
        // count.
        rule.DetailSettings.FamilySymbolId = detailType.Id;
        var host = ElementHost.GetObjectHost(beam, true);

        var inserter = DetailInserterFactory.Create(host, new DetailsLayouter(host, rule, doc, null, null), rule);
        var inserted = inserter.InsertDetails(rule).ToList();

        Assert.IsType<StructuralFramingHost>(host);
        Assert.IsType<DetailInserter>(inserter);
        var details = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
            .Where(x => x.GetTypeId() == detailType.Id).ToList();
        // Offsets of 1 at each end leave x 1 to 9 on the 10 long beam; at spacing 4 that gives 1,
        // 5 and 9, which is three details.
        Assert.Equal(3, inserted.Count);
        Assert.Equal(new[] { 1.0, 5.0, 9.0 }, details.Select(x => Math.Round(((LocationPoint)x.Location).Point.X, 6)).OrderBy(x => x));
        // Each point sits at y 0 and z 1, on the top face of the beam, as the rule's AboveFace
        // location asks.
        Assert.All(details, x => Assert.True(((LocationPoint)x.Location).Point.IsAlmostEqualTo(new XYZ(((LocationPoint)x.Location).Point.X, 0, 1))));
        // Hand orientation follows the beam's axis, +X.
        Assert.All(details, x => Assert.True(x.HandOrientation.IsAlmostEqualTo(XYZ.BasisX)));
    }

    [Fact]
    public void LayoutDirectionsAndRulesPlaceTheRowAndArrayTheRowsAcrossTheHeight()
    {
        var centered = Layout(SidePointRule(LayoutDirection.CenterAtCenterOfLine, LayoutRule.ByTotalNumber_and_maxDist, 2, 2), out var host);
        // Two points 2 apart, centred on the beam's middle at x 5, land at 4 and 6.
        Assert.Equal(new[] { 4.0, 6.0 }, centered.Select(p => Math.Round(p.X, 6)));
        // Center is the middle of the location line from (0, 0, 0.5) to (10, 0, 0.5).
        Assert.True(host.Center.IsAlmostEqualTo(new XYZ(5, 0, 0.5)));

        var fromEnd = Layout(SidePointRule(LayoutDirection.StartAtEndPoint, LayoutRule.ByTotalNumber_and_maxDist, 1, 4), out _);
        // This is the same run as the first test, 1 to 9 at spacing 4, but listed from the end
        // point: 9, 5, 1.
        Assert.Equal(new[] { 9.0, 5.0, 1.0 }, fromEnd.Select(p => Math.Round(p.X, 6)));

        var between = SidePointRule(LayoutDirection.SpecialyStartAndCustomEnd, LayoutRule.ByTotalNumber_and_fixedMaxDist, 4, 0);
        var doc = new Document();
        var beamHost = ElementHost.GetObjectHost(Beam(doc), true);
        var points = new DetailsLayouter(beamHost, between, doc, null, null).LayoutPoints(beamHost.LengthCurve, beamHost.HeightCurve).ToList();
        // Four points spread evenly over 1 to 9: the step is 8/3, which gives 1, 11/3, 19/3 and 9.
        Assert.Equal(new[] { 1.0, 11 / 3.0, 19 / 3.0, 9.0 }.Select(x => Math.Round(x, 6)), points.Select(p => Math.Round(p.LayoutLocation.X, 6)));
        // Only the last point takes the end rotation 0.2; the others keep the start rotation 0.1.
        Assert.Equal(new[] { 0.1, 0.1, 0.1, 0.2 }, points.Select(p => p.Rotation));

        var arrayed = SidePointRule(LayoutDirection.CenterAtCenterOfLine, LayoutRule.ByTotalNumber_and_maxDist, 1, 2);
        arrayed.YAxis = new YAxisSettings { YLayoutDirection = LayoutDirection.CenterAtCenterOfLine, YFixedNumberInteger = 2, YFixedMaximalDistance = 0.4 };
        var rows = Layout(arrayed, out _);
        // Two rows 0.4 apart, centred on the mid-height 0.5, land at z 0.3 and 0.7, and each row
        // holds one point at x 5.
        Assert.Equal(new[] { 0.3, 0.7 }, rows.Select(p => Math.Round(p.Z, 6)).OrderBy(z => z));
        Assert.All(rows, p => Assert.Equal(5, p.X, 6));
    }

    [Fact]
    public void InserterRefusesNoHostAndNoRule()
    {
        var doc = new Document();
        var host = ElementHost.GetObjectHost(Beam(doc), true);

        // A null host is refused by the constructor, and a null rule is refused by InsertDetails.
        Assert.Throws<ArgumentNullException>(() => new DetailInserter(null, null));
        Assert.Throws<ArgumentNullException>(() => new DetailInserter(host, null).InsertDetails(null));
    }

    [Fact]
    public void ConnectionHoldsWhereTheSearchFromTheDetailMeetsTheConnectedElement()
    {
        var doc = new Document();
        var host = ElementHost.GetObjectHost(Beam(doc), true);
        var deck = doc.Add(new Floor());
        // The deck spans x -1 to 11, y -2 to 2 and z 1 to 1.5, so its underside lies on the beam's
        // top face at z 1.
        deck.Geometry.Add(Box(new XYZ(-1, -2, 1), 12, 4, 0.5));
        var settings = new ConnTypeSettings { ConnectionType = ConnectionType.VerticalConnections, ConnectionDirection = ConnectionDirection.Above };

        // The point (5, 0, 1) lies on the deck, while (20, 0, 1) is past its end at x 11; the null
        // element below matches neither.
        Assert.True(new ConnectionToElement(deck, ElementConnectionType.ByHost).IsOnConnectionElement(new XYZ(5, 0, 1), host, settings, XYZ.BasisX));
        Assert.False(new ConnectionToElement(deck, ElementConnectionType.ByHost).IsOnConnectionElement(new XYZ(20, 0, 1), host, settings, XYZ.BasisX));
        Assert.False(new ConnectionToElement(null, ElementConnectionType.ByHost).IsOnConnectionElement(new XYZ(5, 0, 1), host, settings, XYZ.BasisX));
        // With this flag set the intersection check is skipped, so even a null element and the
        // outside point pass.
        settings.DoNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection = true;
        Assert.True(new ConnectionToElement(null, ElementConnectionType.ByHost).IsOnConnectionElement(new XYZ(20, 0, 1), host, settings, XYZ.BasisX));
    }

    [Fact]
    public void HangersOfTheRunsServiceHangFromItsStartConnectorAtTheLayoutDistances()
    {
        var doc = new Document();
        using var change = new ModelChange(doc);
        // The run lies on x 0 to 10 in service 7, with a 0.5 square section centred on the X axis.
        var run = doc.Add(new FabricationPart { ServiceId = 7, Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        run.Geometry.Add(Box(new XYZ(0, -0.25, -0.25), 10, 0.5, 0.5));
        var start = Transform.CreateTranslation(XYZ.Zero);
        // The start connector sits at the origin with its Z axis pointing along -X, away from the
        // run.
        start.BasisZ = -XYZ.BasisX;
        run.ConnectorManager.Connectors.Insert(new Connector(1, start, ConnectorProfileType.Round));
        var end = Transform.CreateTranslation(new XYZ(10, 0, 0));
        run.ConnectorManager.Connectors.Insert(new Connector(2, end, ConnectorProfileType.Round));
        var hangerType = doc.Add(new FabricationPartType());
        // A service 3 button lists the same hanger type and is added ahead of the run's own
        // service 7 button; the hangers must still come out in service 7.
        var otherService = new FabricationServiceButton { ServiceId = 3, IsAHanger = true };
        otherService.PartTypeIds.Add(hangerType.Id);
        var button = new FabricationServiceButton { ServiceId = 7, IsAHanger = true };
        button.PartTypeIds.Add(hangerType.Id);
        var service = new FabricationService();
        service.Buttons.Add(otherService);
        service.Buttons.Add(button);
        FabricationConfiguration.GetFabricationConfiguration(doc).Services.Add(service);
        var rule = SidePointRule(LayoutDirection.StartAtStartPoint, LayoutRule.ByTotalNumber_and_maxDist, 1, 4);
        rule.DetailSettings.FamilySymbolId = hangerType.Id;
        rule.DetailSettings.SelectCategory = SelectCategory.FabricationPart;
        var host = ElementHost.GetObjectHost(run, true);

        var inserted = DetailInserterFactory.Create(host, new DetailsLayouter(host, rule, doc, null, null), rule).InsertDetails(rule).ToList();

        // Every fabrication part except the run is a hanger made by the insertion.
        var hangers = new FilteredElementCollector(doc).OfClass(typeof(FabricationPart)).Cast<FabricationPart>().Where(x => x.Id != run.Id).ToList();
        Assert.Equal(3, inserted.Count);
        Assert.All(hangers, x => Assert.Equal(7, x.ServiceId));
        // Hangers are placed at x 1, 5 and 9, measured along the run from the start connector at x
        // 0, with the rule's offsets of 1 and spacing 4.
        Assert.Equal(new[] { 1.0, 5.0, 9.0 }, hangers.Select(x => Math.Round(((LocationPoint)x.Location).Point.X, 6)).OrderBy(x => x));
    }

    [Fact]
    public void DetailsAlongAHostSystemGoOnTheMemberUnderEachPoint()
    {
        var doc = new Document();
        using var change = new ModelChange(doc);
        var first = Beam(doc);
        var second = Beam(doc, 10);
        var detailType = doc.Add(new FamilySymbol { Name = "Clip" });
        var rule = SidePointRule(LayoutDirection.StartAtStartPoint, LayoutRule.ByTotalNumber_and_maxDist, 1, 6);
        rule.DetailSettings.FamilySymbolId = detailType.Id;
        // The system chains the two beams, x 0 to 10 and x 10 to 20, into one host 20 long.
        var system = new ElementHostSystem(new[] { ElementHost.GetObjectHost(first, true), ElementHost.GetObjectHost(second, true) }, doc);

        var inserted = SystemDetailInserterFactory.GetSystemInserter(system, rule, new DetailsLayouter(system, rule, doc, null, null))
            .InsertDetails(rule).Cast<PointDetailInsertion>().OrderBy(x => x.InsertLocation.X).ToList();

        Assert.Equal(20, system.LengthCurve.Length, 6);
        Assert.True(system.HeightCurve.Direction.IsAlmostEqualTo(XYZ.BasisZ));
        // Offsets of 1 leave x 1 to 19, which is 18 long; spacing 6 fits three gaps, giving 1, 7,
        // 13 and 19.
        Assert.Equal(new[] { 1.0, 7.0, 13.0, 19.0 }, inserted.Select(x => Math.Round(x.InsertLocation.X, 6)));
        Assert.All(inserted, x => Assert.Equal(1, x.InsertLocation.Z, 6));
        // Each detail goes on the beam under it: x 1 and 7 on the first beam, 13 and 19 on the
        // second.
        Assert.Equal(new[] { first.Id, first.Id, second.Id, second.Id }, inserted.Select(x => x.Host.Element.Instance.Id));
    }
}
