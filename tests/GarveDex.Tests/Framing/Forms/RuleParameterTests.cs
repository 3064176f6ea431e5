/*
 * Checks how RuleParameterExtended rows convert typed text: lengths shown in the document's
 * display units and read back in feet, angles typed in degrees and read in radians, enums,
 * booleans and integers. Text that does not parse makes the getters return their fallback argument
 * and makes the row report an error through its indexer. The last test shows that a handler set on
 * a collection reaches rows nested in a group or in the second column of a two-column group.
 */
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Xunit;

namespace GarveDex.Tests.Framing.Forms;

public class RuleParameterTests
{
    [Fact]
    public void LengthsShowInTheDocumentUnitsAndReadBackInFeet()
    {
        var metric = new Document { DisplayUnitSystem = DisplayUnit.METRIC };
        var imperial = new Document { DisplayUnitSystem = DisplayUnit.IMPERIAL };

        // The same 2.0 feet shows as "24" in an imperial document, and 304.8 typed in a metric one
        // reads back as 1.0 foot; the 5 passed is only the fallback and goes unused because the
        // text parses.
        var mm = RuleParameterExtended.CreateDoubleLengthParameter("spacing", "Spacing", 2.0, metric);
        var inches = RuleParameterExtended.CreateDoubleLengthParameter("spacing", "Spacing", 2.0, imperial);
        mm.ValueString = "304.8";

        Assert.Equal("24", inches.ValueString);
        Assert.Equal(1.0, mm.GetLenghtValueDoubleFromDoubleOfFractional(metric, 5), 6);
        Assert.Equal(RuleParameterType.Length, mm.RuleParameterType);
    }

    [Fact]
    public void TextThatIsNoNumberKeepsTheValueAndTheFormReportsIt()
    {
        var doc = new Document();
        var length = RuleParameterExtended.CreateDoubleLengthParameter("offset", "Offset", 0.5, doc);
        var angle = RuleParameterExtended.CreateDoubleAngleParameter("angle", "Angle", 1.0, doc);
        length.ValueString = "abc";
        angle.ValueString = "45";

        // Unparsable "abc" makes the getter return the fallback 0.5, and the row's indexer gives a
        // message for ValueString; "45" is valid, so its entry is null and it reads as π/4
        // radians.
        Assert.Equal(0.5, length.GetLenghtValueDoubleFromDoubleOfFractional(doc, 0.5));
        Assert.NotNull(length["ValueString"]);
        Assert.Null(angle["ValueString"]);
        Assert.Equal(System.Math.PI / 4, angle.GetAngleValueDouble(doc, 0), 6);
        // After "x" the getter returns its 1.0 argument, not the π/4 of the earlier "45", so the
        // argument is the fallback rather than the last good value.
        angle.ValueString = "x";
        Assert.Equal(1.0, angle.GetAngleValueDouble(doc, 1.0));
    }

    [Fact]
    public void EnumChoicesKeepTheirFirstCaptionAndBooleansReadBack()
    {
        // Keys are the names of RuleParameterType in order; AddKeyValue with an existing key
        // leaves that key's caption "Angle", and ValueString starts at the key of the initial
        // value.
        var rp = RuleParameterExtended.CreateEnumParameter("type", "Type", RuleParameterType.Angle);
        rp.AddKeyValue("Angle", "other");
        var flag = RuleParameterExtended.CreateBooleanParameter("flag", "Flag", true);

        Assert.Equal(new[] { "None", "Angle", "Length", "SingleColumn", "DoubleColumn" }, rp.KeyValues.Select(x => x.Key));
        Assert.Equal("Angle", rp.KeyValues[1].Value);
        Assert.Equal("Angle", rp.ValueString);
        Assert.True(flag.GetValueBoolean());
        Assert.Equal(7, RuleParameterExtended.CreateIntParameter("n", "N", 7).GetValueInteger(0));
    }

    [Fact]
    public void ChangesOfNestedAndTwoColumnParametersReachTheFormsHandler()
    {
        var group = new RuleParameterGroup("group", "Group");
        var nested = RuleParameterExtended.CreateIntParameter("nested", "Nested", 1);
        group.Add(nested);
        // Adding null to a group is ignored, so GroupParameters holds only the nested row.
        group.Add(null);
        var columns = new RuleParametersTwoColumnsGroup("columns", "Columns");
        var right = RuleParameterExtended.CreateIntParameter("right", "Right", 1);
        columns.ColumnTwo.Add(right);
        var all = new ObservableCollectionEx<RuleParameterExtended> { group, columns };
        var changed = new System.Collections.Generic.List<string>();

        // The handler is set once on the outer collection yet receives changes of rows inside the
        // group and inside ColumnTwo, with the changed row itself as sender; ColumnOne of a
        // two-column group is typed DoubleColumn.
        all.SetPropertyChangedEventHandler((s, e) => changed.Add(((RuleParameterExtended)s).Name));
        nested.ValueString = "2";
        right.ValueString = "3";

        Assert.Single(group.GroupParameters);
        Assert.Equal(new[] { "nested", "right" }, changed);
        Assert.Equal(RuleParameterType.DoubleColumn, columns.ColumnOne.RuleParameterType);
    }
}
