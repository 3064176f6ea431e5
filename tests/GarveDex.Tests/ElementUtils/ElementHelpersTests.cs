/*
 * Checks the element helpers against small models built in a new Document per test. The areas
 * covered are parameter reads by name with a fallback from instance to type, the flange width
 * rule, category classification, MEP connector discovery, the walk down to the innermost
 * sub-components, and which walls meet another wall's ends. Each test adds elements with doc.Add,
 * links types with SetTypeId and attaches parameters with AddParameter, then asserts on the
 * helpers' return values. No test reads state left by another.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.ExtensionMethods;
using GarveDex.MepUtils.MepExtensionMethods;
using Xunit;

namespace GarveDex.Tests.ElementUtils;

public class ElementHelpersTests
{
    [Fact]
    public void ParameterReadsTakeTheFirstNameFoundAndFallBackToTheType()
    {
        var doc = new Document();
        var type = doc.Add(new FamilySymbol());
        type.AddParameter(new Parameter(new InternalDefinition("Face Offset"), StorageType.Double, 0.25));
        var instance = doc.Add(new FamilyInstance());
        instance.SetTypeId(type.Id);
        // The instance holds only "##FM b" and the type holds only "Face Offset", so each read
        // below shows which source and which name wins.
        instance.AddParameter(new Parameter(new InternalDefinition("##FM b"), StorageType.Double, 0.5));

        // "CNC Layout Length" is absent, so the read moves on to the next name, "##FM b", and gets
        // 0.5. Asked for the absent name alone, the non-nullable read gives 0 rather than null.
        Assert.Equal(0.5, instance.GetParameterValueAsDoubleNotNullable("CNC Layout Length", "##FM b"));
        Assert.Equal(0, instance.GetParameterValueAsDoubleNotNullable("CNC Layout Length"));
        // The instance has no "Face Offset" of its own, so 0.25 comes from the FamilySymbol linked
        // by SetTypeId.
        Assert.Equal(0.25, instance.GetParameterValueInstaceOrTypeDoubleNotNulable("Face Offset"));
    }

    [Fact]
    public void FlangeIsTwiceTheFaceOffsetElseTheBeamWidth()
    {
        var doc = new Document();
        var type = doc.Add(new FamilySymbol());
        type.AddParameter(new Parameter(new InternalDefinition("Face Offset"), StorageType.Double, 0.25));
        var offsetMember = doc.Add(new FamilyInstance());
        offsetMember.SetTypeId(type.Id);
        var plainMember = doc.Add(new FamilyInstance());
        plainMember.AddParameter(new Parameter(new InternalDefinition("b"), StorageType.Double, 0.3));

        // The type's face offset of 0.25 doubled gives 0.5. The second member has no type and no
        // face offset, so its own "b" of 0.3 is returned unchanged.
        Assert.Equal(0.5, TrussUtils.GetFlangeValue(offsetMember));
        Assert.Equal(0.3, TrussUtils.GetFlangeValue(plainMember));
    }

    [Fact]
    public void AnalyticalCategoriesAreNeitherModelNorAnnotation()
    {
        var doc = new Document();
        var analytical = doc.Settings.Categories[BuiltInCategory.OST_AnalyticalMember];
        var walls = doc.Settings.Categories[BuiltInCategory.OST_Walls];

        // An analytical category does not count as a model category, while walls do.
        Assert.True(analytical.IsAnalyticalCategory());
        Assert.False(analytical.IsModelElementCategory());
        Assert.True(walls.IsModelElementCategory());
        // The category can be given as a list or as a single value. A wall whose Category was
        // never set fails even when OST_Walls is asked for.
        Assert.True(CategoryUtils.IsElementOfCategory(doc.Add(new Wall { Category = walls }), new[] { BuiltInCategory.OST_Parts, BuiltInCategory.OST_Walls }));
        Assert.False(CategoryUtils.IsElementOfCategory(doc.Add(new Wall()), BuiltInCategory.OST_Walls));
    }

    [Fact]
    public void ConnectorsComeFromMepCurvesAndMepInstancesOnly()
    {
        var doc = new Document();
        var pipe = doc.Add(new MEPCurve());
        pipe.ConnectorManager.Connectors.Insert(new Connector(0, Transform.Identity, ConnectorProfileType.Round));
        var fitting = doc.Add(new FamilyInstance());

        // The curve passes once its own connector manager holds one connector.
        Assert.True(pipe.IsMepCurveWithConnectors());
        // The fitting has no connectors yet, so it fails until one is inserted into its MEPModel's
        // manager on the next line.
        Assert.False(fitting.IsMepInstanceWithConnectors());
        fitting.MEPModel.ConnectorManager.Connectors.Insert(new Connector(1, Transform.Identity, ConnectorProfileType.Round));
        Assert.True(fitting.IsMepInstanceWithConnectors());
        // A wall has no connector source, so the result is an empty sequence rather than an error.
        Assert.Empty(doc.Add(new Wall()).GetConnectors());
    }

    [Fact]
    public void LowestLevelSubComponentsAreTheInnermostOnesOnce()
    {
        var doc = new Document();
        var top = doc.Add(new FamilyInstance());
        var middle = doc.Add(new FamilyInstance { SuperComponent = top });
        var leafA = doc.Add(new FamilyInstance { SuperComponent = middle });
        var leafB = doc.Add(new FamilyInstance { SuperComponent = top });

        // The list is seeded with leafB and filled through ref. The expected [leafB, leafA] shows
        // that leafB is not added a second time and that middle, which has a sub-component of its
        // own, is left out.
        var lowest = new List<Element> { leafB };
        SubComponentsUtils.GetAllLowestLevelSubcomonents(top, ref lowest);

        Assert.Equal(new[] { leafB.Id, leafA.Id }, lowest.Select(e => e.Id));
        // A null element yields an empty result.
        Assert.Empty(SubComponentsUtils.GetSubComponents(null));
    }

    [Fact]
    public void WallsJoinedToEndsAreThoseReachingAnEnd()
    {
        var doc = new Document();
        var wall = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
        var atEnd = doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(new XYZ(10, 0, 0), new XYZ(10, 5, 0))) });
        doc.Add(new Wall { Location = new LocationCurve(Line.CreateBound(new XYZ(5, 0, 0), new XYZ(5, 5, 0))) });

        // The first wall runs from (0,0,0) to (10,0,0). The wall starting at (10,0,0) touches its
        // end, while the wall at x=5 meets only its middle, so exactly one wall is returned.
        Assert.Equal(atEnd.Id, WallUtilities.GetJoinedWallsToEnds(wall).Single().Id);
    }
}
