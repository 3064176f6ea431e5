/*
 * Tests type lookup for framing configurations. GetDefaultSymbol takes the symbol whose UniqueId
 * equals TypeUID and falls back to matching family and type name when none has it. A configuration
 * is valid only while the document holds every type it names.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Xunit;

namespace GarveDex.Tests.Framing.Data;

public class ConfigurationTypesInDocumentTests
{
    [Fact]
    public void TheStudTypeIsFoundByItsUniqueIdElseByFamilyAndTypeName()
    {
        var doc = new Document();
        // Same type name in another family, so a match by name alone would be ambiguous.
        var other = doc.Add(new FamilySymbol { Name = "45x145", FamilyName = "Timber" });
        var stud = doc.Add(new FamilySymbol { Name = "45x145", FamilyName = "Stud" });
        var studs = new VerticalStudsInfo { TypeFamilyName = "Stud", TypeName = "45x145", TypeUID = "gone" };

        Assert.Same(stud, studs.GetDefaultSymbol(doc, 0.15));

        // Once TypeUID matches a real symbol, it wins over the family and type names.
        studs.TypeUID = other.UniqueId;
        Assert.Same(other, studs.GetDefaultSymbol(doc, 0.15));
    }

    [Fact]
    public void AConfigurationIsValidOnlyWhileTheDocumentHoldsEveryTypeItNames()
    {
        var doc = new Document();
        var config = new FrameConfigurationInfo();
        config.DefaultVerticalStudsInfo.TypeFamilyName = "Stud";
        config.DefaultVerticalStudsInfo.TypeName = "45x145";

        // The document is still empty, so the named stud type is missing.
        Assert.False(config.IsAllTypesValid(doc, null, null));
        Assert.False(config.IsValid);

        doc.Add(new FamilySymbol { Name = "45x145", FamilyName = "Stud" });
        Assert.True(config.IsAllTypesValid(doc, null, null));
    }
}
