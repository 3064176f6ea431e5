/*
 * Checks TrussUtils on trusses built in a new Document. The areas covered are the plane through a
 * truss location line, splitting members into all, non-empty, chord and web lists, gathering
 * junction hubs at member end points, and the wood or metal test on truss types. The Member helper
 * places a beam along a line, gives it a box solid unless told not to, and registers it on the
 * truss. The calls under test then read membership from the truss rather than from the document.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.StorageClasses;
using GarveDex.Tests.Geometry;
using Xunit;

namespace GarveDex.Tests.ElementUtils;

public class TrussUtilsTests
{
    /// <summary>
    /// Passing withVolume false leaves the member with no geometry, which is how the tests make a
    /// member that GetTrussMembers keeps out of the non-zero list.
    /// </summary>
    private static FamilyInstance Member(Document doc, Truss truss, XYZ start, XYZ end, StructuralInstanceUsage usage, bool withVolume = true)
    {
        var member = doc.Add(new FamilyInstance { StructuralType = StructuralType.Beam, StructuralUsage = usage, Location = new LocationCurve(Line.CreateBound(start, end)) });
        if (withVolume)
            member.Geometry.Add(SolidUtilitiesTests.Box(start - new XYZ(0, 0.1, 0.1), new XYZ(System.Math.Max(end.X, start.X + 0.2), start.Y + 0.1, start.Z + 0.1)));
        // Only TrussChord usage maps to BottomChord. Every other usage is registered as Web.
        truss.AddMember(member.Id, usage == StructuralInstanceUsage.TrussChord ? TrussMemberType.BottomChord : TrussMemberType.Web);
        return member;
    }

    [Fact]
    public void TrussPlaneIsLevelForALevelLocationLineAndUprightForAVerticalOne()
    {
        var doc = new Document();
        var level = doc.Add(new Truss { Location = new LocationCurve(Line.CreateBound(new XYZ(0, 5, 2), new XYZ(10, 5, 2))) });
        var upright = doc.Add(new Truss { Location = new LocationCurve(Line.CreateBound(new XYZ(0, 5, 0), new XYZ(0, 5, 3))) });

        // A line along X at height 2 gives a plane with normal Z whose origin is the line's start.
        var levelPlane = TrussUtils.GetTrussLocationLinePlane(level);
        Assert.True(levelPlane.Normal.IsAlmostEqualTo(XYZ.BasisZ));
        Assert.True(levelPlane.Origin.IsAlmostEqualTo(new XYZ(0, 5, 2)));
        // A vertical line gives a plane with a horizontal normal, so its dot product with Z is
        // zero to nine places.
        Assert.Equal(0, TrussUtils.GetTrussLocationLinePlane(upright).Normal.DotProduct(XYZ.BasisZ), 9);
    }

    [Fact]
    public void MembersSplitIntoChordsAndWebsAndEmptyOnesAreLeftOut()
    {
        var doc = new Document();
        var truss = doc.Add(new Truss());
        var chord = Member(doc, truss, XYZ.Zero, new XYZ(10, 0, 0), StructuralInstanceUsage.TrussChord);
        var web = Member(doc, truss, new XYZ(5, 0, 0), new XYZ(5, 0, 3), StructuralInstanceUsage.TrussWeb);
        Member(doc, truss, new XYZ(2, 0, 0), new XYZ(2, 0, 1), StructuralInstanceUsage.TrussWeb, withVolume: false);

        // All five lists start null and are created and filled by GetTrussMembers through ref.
        List<FamilyInstance> all = null, nonZero = null, chords = null, webs = null;
        List<long> chordIds = null;
        TrussUtils.GetTrussMembers(truss, ref all, ref nonZero, ref chords, ref chordIds, ref webs);

        // All three members are counted, but the one without a solid is left out of nonZero.
        // chordIds holds the raw Value of each chord's id.
        Assert.Equal(3, all.Count);
        Assert.Equal(new[] { chord.Id, web.Id }, nonZero.Select(m => m.Id));
        Assert.Equal(new[] { chord.Id.Value }, chordIds);
        Assert.Equal(web.Id, webs.Single().Id);
        Assert.Equal(TrussMemberType.BottomChord, TrussUtils.GetTrussMemberType(truss, chord));
    }

    [Fact]
    public void JunctionsGatherTheMembersMeetingAtEachPoint()
    {
        var doc = new Document();
        var truss = doc.Add(new Truss());
        var chord = Member(doc, truss, XYZ.Zero, new XYZ(10, 0, 0), StructuralInstanceUsage.TrussChord);
        var web = Member(doc, truss, new XYZ(5, 0, 0), new XYZ(5, 0, 3), StructuralInstanceUsage.TrussWeb);

        List<FamilyInstanceCurve> curves = null;
        // The curves list is passed null and receives one curve per member. The ends are (0,0,0),
        // (10,0,0), (5,0,0) and (5,0,3), which makes four hubs. The web's start lies on the
        // chord's middle, so that hub holds both members.
        var hubs = TrussUtils.CollectAllTrussJunctions(new List<FamilyInstance> { chord, web }, ref curves, null);

        Assert.Equal(2, curves.Count);
        Assert.Equal(4, hubs.Count);
        var shared = hubs.Single(h => h.Point.IsAlmostEqualTo(new XYZ(5, 0, 0)));
        // The ids are sorted by Value, so the check does not depend on the order in which the hub
        // collected them.
        Assert.Equal(new[] { chord.Id, web.Id }, shared.ElementsInHub.Select(e => e.Id).OrderBy(id => id.Value));
    }

    [Fact]
    public void OnlyTrussesWithoutTheMetalTrussFlagCanBePickedAsWood()
    {
        var doc = new Document();
        var woodType = doc.Add(new TrussType());
        var metalType = doc.Add(new TrussType());
        // The "Metal Truss" flag is an integer 1 set on the type only. The filter reaches it
        // through the truss's type id.
        metalType.AddParameter(new Parameter(new InternalDefinition("Metal Truss"), StorageType.Integer, 1));
        var wood = doc.Add(new Truss());
        wood.SetTypeId(woodType.Id);
        var metal = doc.Add(new Truss());
        metal.SetTypeId(metalType.Id);

        var filter = new WoodTrussSelectionFilter();
        Assert.True(filter.AllowElement(wood));
        Assert.False(filter.AllowElement(metal));
        // An element that is not a truss is refused outright.
        Assert.False(filter.AllowElement(doc.Add(new Wall())));
        // One metal truss in the list is enough to make the result true.
        Assert.True(TrussUtils.AnyTrussIsMetal(new List<Truss> { wood, metal }));
    }
}
