/*
 * Checks GravityPointManager.CalculateAssemblyMass on one assembly of three members standing at x
 * 0, 4 and 8. Two members carry the mass parameter with 10 and 30, and one has none. The test
 * expects the total to be returned and written to the assembly, the unweighed member to be
 * reported as missing, and one gravity point among the members at their weighted centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.Extentions.GravityPoint;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
using GarveDex.Tests.SortAndCope;
using Xunit;

namespace GarveDex.Tests.Framing.Assembly;

public class AssemblyMassTests
{
    private const string Mass = "Framing Member Mass";
    private readonly CopingModel _model = new CopingModel();

    private FamilyInstance Member(double x, double? mass)
    {
        // Each member runs along Y from (x,0,0) to (x,10,0). A null mass leaves the parameter off
        // entirely, rather than setting it to 0.
        var member = _model.Member(new XYZ(x, 0, 0), new XYZ(x, 10, 0));
        if (mass.HasValue)
        {
            member.AddParameter(new Parameter(new InternalDefinition(Mass), StorageType.Double, mass.Value));
        }
        return member;
    }

    [Fact]
    public void TheAssemblysMassIsItsMembersAndItsGravityPointLiesAtTheirCentreOfMass()
    {
        var light = Member(0, 10);
        var heavy = Member(4, 30);
        var unweighed = Member(8, null);
        // A "Gravity Center" family with one symbol in the members' category, added before the
        // calculation runs.
        var family = _model.Document.Add(new Family { Name = "Gravity Center" });
        _model.Document.Add(new FamilySymbol { Family = family, Category = light.Category });
        // The change stays open until the test ends, covering both the assembly's creation and the
        // calculation's writes.
        using var change = new ModelChange(_model.Document);
        var assembly = AssemblyInstance.Create(_model.Document, CopingModel.Ids(light, heavy, unweighed), light.Category.Id);
        assembly.AddParameter(new Parameter(new InternalDefinition(Mass), StorageType.Double, 0.0));
        var related = new List<Element>();
        // Passed as null and filled through ref. Item2 lists each member found without a mass, by
        // id.
        Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>> missing = null;

        var mass = GravityPointManager.CalculateAssemblyMass(assembly, null, ref related, _model.UiApp, ref missing, new List<Autodesk.Revit.DB.View>(), true, "", Mass, Mass,
            true, true, false, null, FrameAssemblyUtilities.IsElementMassCalculationAllowed);

        // 10 + 30 = 40, and the unweighed member adds nothing.
        Assert.Equal(40, mass, 6);
        Assert.Equal(40, assembly.LookupParameter(Mass).AsDouble(), 6);
        Assert.Equal(new[] { unweighed.Id }, missing.Item2.Select(x => x.Item1));
        var gravityPoint = assembly.GetMemberIds().Select(_model.Document.GetElement).ToList().FindGravityPoints().Single();
        // The centre along X is (10·0 + 30·4) / 40 = 3.
        Assert.Equal(3, ((LocationPoint)gravityPoint.Location).Point.X, 6);
    }
}
