/*
 * Tests rebar measuring in the framing dimensioning code, using in-memory documents. Each test
 * builds its own document with rebar shapes of standard or stirrup style and bars laid out either
 * single or as spaced sets. The filter tests feed these bars, plus a rebar inside an area
 * reinforcement system, to RebarMeasureFilters and check which ones pass. The last test classes a
 * bent bar against a front detail view, using its longest straight centerline, and then hides and
 * shows it again through RebarCommonMeasureSettings.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Xunit;
using View = Autodesk.Revit.DB.View;

namespace GarveDex.Tests.Dimensioning;

/// <summary>
/// Which rebars a rebar measure rule measures, how a bar lies in the view it is measured in, and the view settings
/// the rule gives the rebars.
/// </summary>
public class RebarDimensioningTests
{
    /// <summary>
    /// Adds a rebar with the given shape and layout, normal +Y, in the rebar category, with one
    /// straight centerline from `from` to `to`.
    /// </summary>
    private static Rebar Bar(Document doc, RebarShape shape, RebarLayoutRule layout, XYZ from, XYZ to)
    {
        var rebar = doc.Add(new Rebar { ShapeId = shape.Id, LayoutRule = layout, Normal = XYZ.BasisY, Category = doc.Settings.Categories[BuiltInCategory.OST_Rebar] });
        rebar.CenterlineCurves.Add(Line.CreateBound(from, to));
        return rebar;
    }

    /// <summary>
    /// View right is +X and view up is +Z, and the view looks along +Y, inside a cube from -10 to
    /// 10.
    /// </summary>
    private static View FrontView(Document doc)
    {
        var frame = Transform.Identity;
        frame.BasisX = XYZ.BasisX;
        frame.BasisY = XYZ.BasisZ;
        frame.BasisZ = -XYZ.BasisY;
        using (new ModelChange(doc))
            return ViewSection.CreateDetail(doc, ElementId.InvalidElementId,
                new BoundingBoxXYZ { Transform = frame, Min = new XYZ(-10, -10, -10), Max = new XYZ(10, 10, 10) });
    }

    [Fact]
    public void TheRebarFiltersAllowTheKindsAndStylesOfRebarTheyAreSetFor()
    {
        var doc = new Document();
        var standard = doc.Add(new RebarShape { RebarStyle = RebarStyle.Standard });
        var stirrup = doc.Add(new RebarShape { RebarStyle = RebarStyle.StirrupTie });
        var single = Bar(doc, standard, RebarLayoutRule.Single, XYZ.Zero, XYZ.BasisX);
        var set = Bar(doc, standard, RebarLayoutRule.MaximumSpacing, XYZ.Zero, XYZ.BasisX);
        var stirrupSet = Bar(doc, stirrup, RebarLayoutRule.MaximumSpacing, XYZ.Zero, XYZ.BasisX);
        var area = doc.Add(new AreaReinforcement { Category = doc.Settings.Categories[BuiltInCategory.OST_AreaRein] });
        var inArea = doc.Add(new RebarInSystem { SystemId = area.Id, RebarShapeId = standard.Id });

        // SingleBars lets only the single-layout bar through. The spaced set and the bar inside
        // the area system are both refused.
        var singleBars = new RebarMeasureFilters { SingleBars = true };
        Assert.True(singleBars.Allowed(single));
        Assert.False(singleBars.Allowed(set));
        Assert.False(singleBars.Allowed(inArea));

        var stirrupSets = new RebarMeasureFilters { RebarSets = true, StyleStirrupTie = true };
        // RebarSets combined with StyleStirrupTie keeps just the spaced set with a stirrup shape,
        // so the single bar and the standard set drop out.
        Assert.Equal(new Element[] { stirrupSet }, stirrupSets.Apply(new Element[] { single, set, stirrupSet }));

        // The bar inside the area system passes AreaReinforcement but not PathReinforcement. With
        // All and the stirrup style it is refused too, since its shape is standard.
        Assert.True(new RebarMeasureFilters { AreaReinforcement = true }.Allowed(inArea));
        Assert.False(new RebarMeasureFilters { PathReinforcement = true }.Allowed(inArea));
        Assert.False(new RebarMeasureFilters { All = true, StyleStirrupTie = true }.Allowed(inArea));
    }

    [Fact]
    public void BothStyleFiltersOnLetBarsOfEitherStyleThrough()
    {
        var doc = new Document();
        var standard = Bar(doc, doc.Add(new RebarShape { RebarStyle = RebarStyle.Standard }), RebarLayoutRule.MaximumSpacing, XYZ.Zero, XYZ.BasisX);
        var stirrup = Bar(doc, doc.Add(new RebarShape { RebarStyle = RebarStyle.StirrupTie }), RebarLayoutRule.MaximumSpacing, XYZ.Zero, XYZ.BasisX);

        var bothStyles = new RebarMeasureFilters { RebarSets = true, StyleStandard = true, StyleStirrupTie = true };

        // With both styles on, bars of either shape pass, in the order they were given.
        Assert.Equal(new Element[] { standard, stirrup }, bothStyles.Apply(new Element[] { standard, stirrup }));
    }

    [Fact]
    public void ABarIsClassedByItsLongestStraightCenterLineAgainstTheViewAndHiddenAsTheRuleSays()
    {
        var doc = new Document();
        var view = FrontView(doc);
        var standard = doc.Add(new RebarShape { RebarStyle = RebarStyle.Standard });
        // The bar has a short vertical line of 0.5 and then a longer horizontal line of 2, and its
        // normal is changed to +Z.
        var bar = Bar(doc, standard, RebarLayoutRule.MaximumSpacing, XYZ.Zero, new XYZ(0, 0, 0.5));
        bar.CenterlineCurves.Add(Line.CreateBound(XYZ.Zero, new XYZ(2, 0, 0)));
        bar.Normal = XYZ.BasisZ;

        var info = new RebarPredimensionInfo(bar, view);

        // The longest straight line, 2 along X, lies along the view's right direction, so the bar
        // classes as Horizontal.
        Assert.Equal(DirectionOfRebars.Horizontal, info.RebarDrivingCurveDirection);
        // With normal +Z the bar's plane is horizontal, across the view's up direction, and it
        // classes as FrontBack.
        Assert.Equal(RebarPlanePossitionFromViewPerspective.FrontBack, info.RebarPlanePossition);
        Assert.False(info.IsRebarAsSingleInView);
        // For this bar, the result depends on the argument: multi-line measuring is allowed with
        // false and refused with true.
        Assert.True(info.CanMeasureWithMultiLines(false));
        Assert.False(info.CanMeasureWithMultiLines(true));

        // Apply runs inside a model change. The second call, with HideInView false, shows the bar
        // again.
        using (new ModelChange(doc))
            new RebarCommonMeasureSettings { HideInView = true }.Apply(view, new List<ElementOrLinkedElement> { new ElementOrLinkedElement(bar, doc) });
        Assert.True(bar.IsHidden(view));
        using (new ModelChange(doc))
            new RebarCommonMeasureSettings { HideInView = false }.Apply(view, new List<ElementOrLinkedElement> { new ElementOrLinkedElement(bar, doc) });
        Assert.False(bar.IsHidden(view));
    }
}
