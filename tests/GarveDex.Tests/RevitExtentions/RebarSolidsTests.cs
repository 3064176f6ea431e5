/*
 * Tests DefaultSpecCasesSolidCalculator around a gravity mass calculation.
 * PreGravityMassCalculation shows the given rebars as solids in the active 3D view, and
 * PostGravityMassCalculation switches that off again only for rebars it switched on. Between the
 * two calls, its rebar solid function reads the solids from that view.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.Extentions.GravityPoint.Rebar;
using Xunit;

namespace GarveDex.Tests.RevitExtentions;

public class RebarSolidsTests
{
    [Fact]
    public void RebarsAreShownAsSolidsInTheActive3DViewOnlyForTheMassCalculation()
    {
        var doc = new Document();
        var view = doc.Add(new View3D());
        doc.ActiveView = view;
        var rebar = doc.Add(new Rebar());
        var alreadySolid = doc.Add(new Rebar());
        // This rebar is already solid in the view before the calculation, so it must stay solid
        // afterwards.
        alreadySolid.SetSolidInView(view, true);
        var calculator = new DefaultSpecCasesSolidCalculator(doc);

        calculator.PreGravityMassCalculation(new List<Element> { rebar, alreadySolid, doc.Add(new Wall()) });
        Assert.True(rebar.IsSolidInView(view));

        calculator.PostGravityMassCalculation();
        Assert.False(rebar.IsSolidInView(view));
        Assert.True(alreadySolid.IsSolidInView(view));
        // A rebar counts as a special element through its rebar category.
        Assert.True(calculator.IsSpecialElement(new Rebar { Category = doc.Settings.Categories[BuiltInCategory.OST_Rebar] }));
    }

    [Fact]
    public void TheMassCalculationGetsTheRebarsSolidsFromTheActive3DView()
    {
        var doc = new Document();
        var view = doc.Add(new View3D());
        doc.ActiveView = view;
        var rebar = doc.Add(new Rebar());
        rebar.Geometry.Add(GeometryCreationUtilities.CreateExtrusionGeometry(new[] { CurveLoop.Create(new List<Curve>
        {
            Line.CreateBound(XYZ.Zero, new XYZ(1, 0, 0)), Line.CreateBound(new XYZ(1, 0, 0), new XYZ(1, 0.1, 0)),
            Line.CreateBound(new XYZ(1, 0.1, 0), new XYZ(0, 0.1, 0)), Line.CreateBound(new XYZ(0, 0.1, 0), XYZ.Zero)
        }) }, XYZ.BasisZ, 0.1));
        var calculator = new DefaultSpecCasesSolidCalculator(doc);

        calculator.PreGravityMassCalculation(new List<Element> { rebar });
        // Between the two calls, the calculator's rebar solid function yields the single extruded
        // box of the rebar.
        Assert.Single(calculator.GetRebarSolidFunc()(rebar));

        calculator.PostGravityMassCalculation();
        // After the calculation the view is left at coarse detail level.
        Assert.Equal(ViewDetailLevel.Coarse, view.DetailLevel);
    }
}
