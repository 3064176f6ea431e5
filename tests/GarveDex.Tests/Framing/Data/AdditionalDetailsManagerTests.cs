/*
 * Checks that AdditionalDetails joins InserterDetails and then InserterDetails3 in that order.
 * GetAllBeams returns only the listed ids found as family instances: "deleted" is not in the
 * document and "wall" is a Wall.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using Xunit;

namespace GarveDex.Tests.Framing.Data;

public class AdditionalDetailsManagerTests
{
    [Fact]
    public void TheDetailsOfOldSettingsAreTakenOverAndOnlyThoseStillInTheModelAreFound()
    {
        var doc = new Document();
        var kept = doc.Add(new FamilyInstance { UniqueId = "kept" });
        doc.Add(new Wall { UniqueId = "wall" });
        var manager = new AdditionalDetailsManager { InserterDetails = ["kept"], InserterDetails3 = ["deleted", "wall"] };

        Assert.Equal(new[] { "kept", "deleted", "wall" }, manager.AdditionalDetails);
        Assert.Equal(new[] { kept }, manager.GetAllBeams(doc));
    }
}
