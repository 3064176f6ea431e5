/*
 * Tests SMNumbering and the one-by-one marking storage on a bare Document with no UI. ConfigFor
 * builds an SMConfig that groups by Layer, sorts by Size and writes marks like A-1 into Mark,
 * trimmed to the parameters the elements really have. SortMarkElements then writes the marks and
 * reports renumbered and failed elements. Other tests keep last numbers and per-element numbers in
 * the document, read configurations from a folder through SMConfigRepository, and read a CLT batch
 * numbering GUID from a settings file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.CommonControls.Services;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.BatchNumbering.Persistance;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas.FIlter;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Services.SMNumbers;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.SerializationUtils;
using Xunit;

namespace GarveDex.Tests.Framing.SortMark;

public class SortMarkNumberingTests
{
    private readonly Document _doc = new Document();
    private readonly Category _framing = new Category(BuiltInCategory.OST_StructuralFraming);

    /// <summary>
    /// withMark false leaves out the Mark parameter, so a failed write can be tested.
    /// </summary>
    private Element Stud(string size, string layer, double x, bool withMark = true)
    {
        var element = _doc.Add(new Element { Category = _framing, Location = new LocationPoint(new XYZ(x, 0, 0)) });
        element.AddParameter(new Parameter(new InternalDefinition("Size"), StorageType.String, size));
        element.AddParameter(new Parameter(new InternalDefinition("Layer"), StorageType.String, layer));
        if (withMark) element.AddParameter(new Parameter(new InternalDefinition("Mark"), StorageType.String, ""));
        return element;
    }

    private SMConfig ConfigFor(List<Element> elements, SMNumberingType numberingType)
    {
        var config = new SMConfig(_framing, "Mark") { NumberingType = numberingType };
        config.ParamsGroupBy.Add(SMParameter.FromName("Layer"));
        config.ParamsSortBy.Add(SMParameter.FromName("Size"));
        // The layer goes in front of the existing mark part, so Mark[1] is the part that stood
        // first before; its "-" prefix joins the two as in A-1.
        config.Mark.Insert(0, new SMMarkPart { Parameter = SMParameter.FromName("Layer") });
        config.Mark[1].Prefix = "-";
        config.SetSortByLines(true);
        // Parameters the elements lack are fixed or dropped against those collected from them
        // before the configuration is used.
        config.FixAndRemoveNonAvailableParams(SMParameterAnalizer.CollectParameters(config, elements, null, null, null));
        return config;
    }

    private static void Save(SMConfig config, string file)
    {
        using (var stream = File.Create(file)) new XmlSerializer(typeof(SMConfig)).Serialize(stream, config);
    }

    private static string Mark(Element e) => e.LookupParameter("Mark").AsString();

    [Fact]
    public void ByPartGivesEqualElementsOneMarkAndCountsEachGroupAnew()
    {
        using var change = new ModelChange(_doc);
        var elements = new List<Element> { Stud("2x6", "A", 3), Stud("2x4", "A", 2), Stud("2x4", "A", 1), Stud("2x4", "B", 0) };
        var config = ConfigFor(elements, SMNumberingType.ByPart);
        var renumbered = new List<Element>();
        var failed = new List<Tuple<Element, RenumberSetParameterResult>>();

        SMNumbering.SortMarkElements(null, elements, config, ref renumbered, ref failed);

        Assert.True(config.PredefinedParameters.ParameterSortMark.Exists);
        // Groups A and B count separately: in A the two 2x4 studs share 1 and the 2x6 gets 2, and
        // B's only stud gets 1.
        Assert.Equal(new[] { "A-2", "A-1", "A-1", "B-1" }, elements.Select(Mark));
        // Renumbered comes back in sorted order: A's two 2x4 studs, then A's 2x6, then group B.
        Assert.Equal(new[] { elements[2], elements[1], elements[0], elements[3] }, renumbered);
        Assert.Empty(failed);
    }

    [Fact]
    public void ContinuousNumbersEachElementAndDescendingCountsFromTheEnd()
    {
        using var change = new ModelChange(_doc);
        var elements = new List<Element> { Stud("2x4", "A", 2), Stud("2x4", "A", 1), Stud("2x6", "A", 0) };

        SMNumbering.SortMarkElements(null, elements, ConfigFor(elements, SMNumberingType.Continuous), out _);
        // Continuous gives every element its own number: the 2x4 at x = 1 gets 1, the one at x = 2
        // gets 2, and the 2x6 gets 3.
        Assert.Equal(new[] { "A-2", "A-1", "A-3" }, elements.Select(Mark));

        SMNumbering.SortMarkElements(null, elements, ConfigFor(elements, SMNumberingType.DescendingContinuous), out _);
        // Descending counts the same order from the end, n becoming 4 − n: 1 → 3, 2 → 2, 3 → 1.
        Assert.Equal(new[] { "A-2", "A-3", "A-1" }, elements.Select(Mark));
    }

    [Fact]
    public void ElementWithoutTheMarkParameterIsReportedNotNumbered()
    {
        using var change = new ModelChange(_doc);
        var elements = new List<Element> { Stud("2x4", "A", 0), Stud("2x4", "A", 1, withMark: false) };
        var renumbered = new List<Element>();
        var failed = new List<Tuple<Element, RenumberSetParameterResult>>();

        SMNumbering.SortMarkElements(null, elements, ConfigFor(elements, SMNumberingType.ByPart), ref renumbered, ref failed);

        Assert.Equal(new[] { elements[0] }, renumbered);
        // The stud without Mark is left out of renumbered and reported once with
        // ParameterNotFound, while the other stud is still numbered.
        Assert.Equal(RenumberSetParameterResult.ParameterNotFound, Assert.Single(failed).Item2);
    }

    [Fact]
    public void OneByOneNumbersContinueFromTheLastNumbersKeptInTheDocument()
    {
        using var change = new ModelChange(_doc);
        var config = new SMConfig(_framing, "Mark");
        // With the default last argument an entry comes back even though nothing is stored yet;
        // with false, as below, null comes back when none is stored.
        var kept = SMOneByOneLastConfigNumberSchema.GetSMOneByOneLastConfigByConfig(_doc, config);
        kept.LastNumbers["A"] = 4;
        SMOneByOneLastConfigNumberSchema.CreateSMOneByOneLastConfigNumberSchema().Save(_doc, kept);

        var read = SMOneByOneLastConfigNumberSchema.GetSMOneByOneLastConfigByConfig(_doc, config, false);
        var table = new DataTable();
        table.Columns.Add(SMNumbering.GroupColumn, typeof(string));
        table.Columns.Add("N", typeof(int));
        var provider = new SMNumberProvider(null, read.LastNumbers, SMNumbering.GroupColumn, "N");
        // Group A continues after the kept 4 and gets 5; B, with no kept number, starts at 1.
        var row = provider.Provide(table.Rows.Add("A", null));
        var other = provider.Provide(table.Rows.Add("B", null));

        Assert.Equal(5, row["N"]);
        Assert.Equal(1, other["N"]);
        // DeleteAllFrom removes what was kept for the configuration's GUID, after which the lookup
        // with false returns null.
        SMOneByOneLastConfigNumberSchema.CreateSMOneByOneLastConfigNumberSchema().DeleteAllFrom(_doc, config.ConfigurationGUID);
        Assert.Null(SMOneByOneLastConfigNumberSchema.GetSMOneByOneLastConfigByConfig(_doc, config, false));
    }

    [Fact]
    public void ElementMarkedInTheCurrentRunIsFilteredOut()
    {
        using var change = new ModelChange(_doc);
        var schemaProvider = new SMOneByOneElementNumberSchemaProvider();
        var marked = Stud("2x4", "A", 0);
        var markedBefore = Stud("2x4", "A", 1);
        using (new ModelChange(marked.Document))
            schemaProvider.Provide().SaveInfo(marked, new SMOneByOneElementNumber { ConfigurationGUID = "c", LastConfigNumberGUID = "run", AssignedNumber = 1 });
        using (new ModelChange(markedBefore.Document))
            schemaProvider.Provide().SaveInfo(markedBefore, new SMOneByOneElementNumber { ConfigurationGUID = "c", LastConfigNumberGUID = "old" });

        // Filters by configuration c and run run: an element numbered in this run is excluded,
        // while one numbered in an earlier run or never numbered belongs.
        var filter = new SMOneByOneElementConfigGuidFilter(schemaProvider, "c", "run");

        Assert.False(filter.Belongs(marked));
        Assert.True(filter.Belongs(markedBefore));
        Assert.True(filter.Belongs(Stud("2x4", "A", 2)));
    }

    [Fact]
    public void RepositoryReadsTheCategorysConfigurationsAfterTheEmptyOne()
    {
        var folder = Path.Combine(Path.GetTempPath(), "smconfigs-" + Guid.NewGuid());
        Directory.CreateDirectory(folder);
        try
        {
            Save(new SMConfig(_framing, "Mark") { ConfigurationName = "Studs" }, Path.Combine(folder, "studs.xml"));
            Save(new SMConfig(new Category(BuiltInCategory.OST_Walls), "Mark"), Path.Combine(folder, "walls.xml"));

            var repository = new SMConfigRepository(folder, _framing, "Mark", false, false, SmConfigType.Mat, true);

            // The list starts with the empty configuration's GUID, followed only by the framing
            // configuration; the walls file is not listed, as its category differs.
            Assert.Equal(new[] { SMConfigRepository.EmptyConfigurationGuid, repository.GetDefaultConfig().Item.ConfigurationGUID },
                repository.Configurations.Select(x => x.Item.ConfigurationGUID));
            Assert.Equal("Studs", repository.GetDefaultConfig().Item.ConfigurationName);
            // The configuration parameter's internal name is the mark parameter given when the
            // SMConfig was made.
            Assert.Equal("Mark", repository.GetDefaultConfig().Item.ConfigurationParameter.InternalName);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void CltBatchNumberingGuidsAreReadFromTheSettingsFileWhenNoSubProductFolderIsSet()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // The random folder may never be created, so cleanup deletes it only if it exists, after
        // clearing the setting.
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        try
        {
            // With no sub-product folder set, the settings file goes into the active location,
            // which is where GetCltTypesGUID finds it.
            var file = Path.Combine(ConfigurePathsController.Create().GetActiveLocation(), "BatchNumberingNumberElementsAndTypes.xml");
            Serializer.SerializeXml(new BatchNumberingNumberElementsAndTypes { NumberTypesGUID = "types" }, file);

            Assert.Equal("types", BatchNumberingDataContextForCLT.GetCltTypesGUID(BatchNumberingDataContextForCLT.BatchNumeringCltTypes.Types));
        }
        finally
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
