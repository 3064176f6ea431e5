/*
 * Checks the missing-types flow. IsAllTypesValid reports each configured type the document lacks
 * to FramingMissingTypesErrorLoger as "Family: Type", and BuildMissingTypesService builds those it
 * can from a type of the same family. Entries are keyed by the configuration's GUID, so every
 * assertion filters on it. The second test covers FrameDetailsConfigurationUtils, which is called
 * without a document, so GLOBAL_SETTINGS.DocumentStatic is set for it.
 */
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using Xunit;

namespace GarveDex.Tests.Framing.Library;

public class MissingTypesTests
{
    [Fact]
    public void TheTypesAConfigurationLacksAreReportedAndBuiltFromTheirFamilyWithTheConfiguredSection()
    {
        var doc = new Document();
        // The document has only a 45x95 stud with b 0.15 and h 0.31; the configuration asks for a
        // 45x145 stud with Width 0.15 and Depth 0.48, and for a 45x145 plate of a family the
        // document lacks.
        var stud = doc.Add(new FamilySymbol { Name = "45x95", FamilyName = "Stud" });
        stud.AddParameter(new Parameter(new InternalDefinition("b"), StorageType.Double, 0.15));
        stud.AddParameter(new Parameter(new InternalDefinition("h"), StorageType.Double, 0.31));
        var config = new FrameConfigurationInfo();
        config.DefaultVerticalStudsInfo.TypeFamilyName = "Stud";
        config.DefaultVerticalStudsInfo.TypeName = "45x145";
        config.DefaultVerticalStudsInfo.Width = 0.15;
        config.DefaultVerticalStudsInfo.Depth = 0.48;
        config.DefaultCommonFramingSettings.HorizontalPlatesTypeInfo.TypeFamilyName = "Plate";
        config.DefaultCommonFramingSettings.HorizontalPlatesTypeInfo.TypeName = "45x145";

        // The check runs twice yet the report holds two entries, so repeating it adds no
        // duplicates for the same configuration.
        Assert.False(config.IsAllTypesValid(doc, null, null));
        Assert.False(config.IsAllTypesValid(doc, null, null));
        var report = FramingMissingTypesErrorLoger.LogItems.Where(x => x.FramingUid == config.GUID).ToList();
        Assert.Equal(new[] { "Plate: 45x145", "Stud: 45x145" }, report.Select(x => x.Message).OrderBy(x => x));

        new BuildMissingTypesService(doc).Build(report);

        // The built 45x145 stud takes Depth 0.48 as its h while the existing 45x95 keeps 0.31; the
        // plate cannot be built with no Plate family, so one entry stays after the next check.
        var built = (FamilySymbol)config.DefaultVerticalStudsInfo.GetDefaultSymbol(doc, 0.15);
        Assert.Equal("Stud", built.FamilyName);
        Assert.Equal(0.48, built.LookupParameter("h").AsDouble());
        Assert.Equal(0.31, stud.LookupParameter("h").AsDouble());
        Assert.Null(config.DefaultCommonFramingSettings.HorizontalPlatesTypeInfo.GetDefaultSymbol(doc, 0.15));
        Assert.False(config.IsAllTypesValid(doc, null, null));
        Assert.Single(FramingMissingTypesErrorLoger.LogItems, x => x.FramingUid == config.GUID);
    }

    [Fact]
    public void ADetailsConfigurationLacksTheTypesOfTheTabsAddedAfterATabToo()
    {
        var doc = new Document();
        doc.Add(new FamilySymbol { Name = "M12", FamilyName = "Bolt" });
        var config = new FrameDetailsConfiguration();
        // The main tab's M12 exists, so only the added tab's M16 is reported.
        config.DetailsOnStud.TypeFamilyName = "Bolt";
        config.DetailsOnStud.TypeName = "M12";
        config.DetailsOnStud.AdditionalTabs.Add(new VerticalHolesElementInfo { TypeFamilyName = "Bolt", TypeName = "M16" });
        // The check takes no document, so DocumentStatic is pointed at this one and restored in
        // finally.
        var previous = GLOBAL_SETTINGS.DocumentStatic;
        GLOBAL_SETTINGS.DocumentStatic = doc;
        try
        {
            Assert.False(FrameDetailsConfigurationUtils.IsAllTypesValid(config, null));
            Assert.Equal("Bolt: M16", Assert.Single(FramingMissingTypesErrorLoger.LogItems, x => x.FramingUid == config.GUID).Message);
        }
        finally
        {
            GLOBAL_SETTINGS.DocumentStatic = previous;
        }
    }
}
