/*
 * Checks HostUtils on a single wall host. GetHostedElements gets the wall and every element of the
 * document, and must return the rebar hosted on it, the part made from it and the bolt nested in
 * the hosted bracket. The part divided from that part, the bracket itself and the hosted window
 * are not returned.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.ElementUtils;
using Xunit;

namespace GarveDex.Tests.ElementUtils;

public class HostUtilsTests
{
    [Fact]
    public void HostedElementsAreRebarsPartsOfTheHostAndTheInnermostInstancesInIt()
    {
        var doc = new Document();
        var categories = doc.Settings.Categories;
        var wall = doc.Add(new Wall { Category = categories[BuiltInCategory.OST_Walls] });
        var rebar = doc.Add(new Rebar { HostId = wall.Id });
        var part = doc.Add(new Part { Category = categories[BuiltInCategory.OST_Parts] });
        part.SetSourceElementIds(new[] { wall.Id });
        var dividedPart = doc.Add(new Part { Category = categories[BuiltInCategory.OST_Parts] });
        dividedPart.SetSourceElementIds(new[] { part.Id });
        var bracket = doc.Add(new FamilyInstance { Host = wall });
        var bolt = doc.Add(new FamilyInstance { SuperComponent = bracket });
        var window = doc.Add(new FamilyInstance { Host = wall, Category = categories[BuiltInCategory.OST_Windows] });

        // The null-returning lambda and the two flags are passed exactly as this case needs them.
        var hosted = HostUtils.GetHostedElements(new List<Element> { wall }, _ => null, false, true, doc.Elements.ToList());

        // Both sides are sorted by id, so the check does not depend on the order GetHostedElements
        // returns.
        Assert.Equal(new[] { rebar.Id, part.Id, bolt.Id }.OrderBy(x => x), hosted.Select(x => x.Id).OrderBy(x => x));
        // The rebar's HostId resolves back to the very same wall object.
        Assert.Same(wall, HostUtils.GetElementHostSimple(rebar));
    }
}
