/*
 * Tests reading and writing element parameters through a ParamInfo, whose behaviour comes from
 * pluggable parts. A provider finds the parameter and reads or sets its typed value, an optional
 * checker rejects bad text, and converters move values between document and internal units. The
 * indexer takes an element and three flags. The tests use the first flag to ask for unit
 * conversion and the third to fall back to the element's type.
 */
using Autodesk.Revit.DB;
using GarveDex.BimCore.Enums;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.BimCore.Services.Parameters;
using GarveDex.BimCore.Services.Parameters.ParameterValues.Double;
using GarveDex.BimCore.Services.Parameters.ParameterValues.Integer;
using GarveDex.BimCore.Services.Parameters.ParameterValues.String;
using GarveDex.BimCore.Services.Parameters.ValueChecking;
using GarveDex.BimCore.Services.Parameters.ValueConverter;
using Xunit;

namespace GarveDex.Tests.CoreLibraries;

public class ParameterValueTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own document.
    /// </summary>
    private readonly Document _doc = new Document();

    /// <summary>
    /// Adds a bare element to the document; the parameter and the type link are each optional.
    /// </summary>
    private Element ElementWith(Parameter parameter, Element type = null)
    {
        var element = _doc.Add(new Element());
        if (parameter != null) element.AddParameter(parameter);
        if (type != null) element.SetTypeId(type.Id);
        return element;
    }

    [Fact]
    public void ParamInfoReadsAndWritesTheNamedParameter()
    {
        // The writes below happen while this change is open; the test that only reads opens none.
        using var change = new ModelChange(_doc);
        var element = ElementWith(new Parameter(new InternalDefinition("Comments"), StorageType.String, "old"));
        var pi = new ParamInfo("c", "Comments", ParameterSource.Instance)
        {
            ParameterProvider = new StringByParamValueProvider(
                new ParameterByParameterNameProviderAndSharedOrNot("Comments", false).SearchByNameIfNone())
        };

        Assert.Equal("old", pi[element, false, false, false]);
        pi[element, false, false, false] = "new";
        Assert.Equal("new", element.LookupParameter("Comments").AsString());
    }

    [Fact]
    public void InstanceWithoutTheParameterIsReadFromItsTypeWhenAsked()
    {
        var type = _doc.Add(new ElementType());
        type.AddParameter(new Parameter(new InternalDefinition("Width"), StorageType.Double, 2.5));
        var element = ElementWith(null, type);
        var pi = new ParamInfo
        {
            ParameterProvider = new DoubleByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot("Width", false), false)
        };

        // Without the third flag the missing instance parameter reads as null; with it the type's
        // 2.5 is returned.
        Assert.Null(pi[element, false, false, false]);
        Assert.Equal(2.5, pi[element, false, false, true]);
    }

    [Fact]
    public void CheckerKeepsInvalidValuesOutAndReadOnlyParametersAreNotWritten()
    {
        using var change = new ModelChange(_doc);
        var count = new Parameter(new InternalDefinition("Count"), StorageType.Integer, 4);
        var element = ElementWith(count);
        var pi = new ParamInfo
        {
            ParameterProvider = new IntegerByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot("Count", false)),
            ValueChecker = new IntegerValueChecker()
        };

        // Neither "abc" nor "2.5" passes the integer checker, so the stored 4 stays; "6" passes
        // and is written.
        pi[element, false, false, false] = "abc";
        pi[element, false, false, false] = "2.5";
        Assert.Equal(4, count.AsInteger());
        pi[element, false, false, false] = "6";
        Assert.Equal(6, count.AsInteger());

        count.IsReadOnly = true;
        // Once the parameter is marked read-only, setting it through the provider reports false
        // and leaves 6 in place.
        Assert.False(pi.ParameterProvider.SetValue(element, 8));
        Assert.Equal(6, count.AsInteger());
    }

    [Fact]
    public void LengthsAreConvertedBetweenDocumentAndInternalUnits()
    {
        using var change = new ModelChange(_doc);
        var length = new Parameter(new InternalDefinition("Length"), StorageType.Double, 0.0);
        var element = ElementWith(length);
        var pi = new ParamInfo
        {
            ParameterProvider = new DoubleByParamValueProvider(new ParameterByParameterNameProviderAndSharedOrNot("Length", false), false),
            ValueChecker = new ApiValueChecker(_doc, SpecTypeId.Length),
            ValueConverterToApi = new ToApiValueConverter(_doc, SpecTypeId.Length),
            ValueConverterFromApi = new FromApiValueConverter(_doc, SpecTypeId.Length)
        };

        // With the first flag set, 609.6 in the document's units is stored as 2.0 internally and
        // read back as 609.6. The ratio 304.8 is millimetres per foot, Revit's internal length
        // unit.
        pi[element, true, false, false] = "609.6";
        Assert.Equal(2.0, length.AsDouble(), 9);
        Assert.Equal(609.6, (double)pi[element, true, false, false], 9);
    }
}
