/*
 * Checks that the nogging and tool-settings tabs of the framing configuration form copy their rows
 * back into the settings objects they were built over. Each test builds a view model over a
 * settings object and calls CreateRuleParameters so the rows exist. It then edits rows by name
 * through ValueString, calls UpdateFromRuleParameters and asserts on the original object. Other
 * tests cover the read-only switch when noggings are turned off, the copy constructor of a
 * vertical free nogging and the Roman numbering of tab titles.
 */
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.Frame;
using Xunit;

namespace GarveDex.Tests.Framing.Forms;

public class NoggingSettingsTests
{
    /// <summary>
    /// Builds a wood long-nogging tab at index 1 over the given info and creates its rows at once,
    /// because every test looks rows up by name and FindParameter needs them to exist.
    /// </summary>
    private static NoggingInfoVM CreateTab(NoggingInfo info)
    {
        var vm = new NoggingInfoVM(info, ConfigurationType.Wood, TypeOfNogging.LongNogging, 1, new TypesFilter());
        vm.CreateRuleParameters(new Autodesk.Revit.DB.Document(), "", null, ConfigurationType.Wood, StructuralMaterialType.Wood);
        return vm;
    }

    [Fact]
    public void TheNoggingTabWritesWhatWasSetBackToItsNoggingInfo()
    {
        var info = new NoggingInfo();
        var vm = CreateTab(info);
        vm.RuleParameters.FindParameter("insertNoggings_Rule").ValueString = "True";
        vm.RuleParameters.FindParameter("BayType").ValueString = nameof(BayType.ShortBays);
        vm.RuleParameters.FindParameter("rotateBySlope").ValueString = "True";

        // Writes the edited rows into the same NoggingInfo instance the tab was built over;
        // ruleUseShortNoggings was left alone, so UseShortNoggings stays false.
        vm.UpdateFromRuleParameters(new Autodesk.Revit.DB.Document());

        Assert.True(info.InsertNoggings);
        Assert.Equal(BayType.ShortBays, info.BayType);
        Assert.True(info.RotateBySlope);
        Assert.False(info.UseShortNoggings);
    }

    [Fact]
    public void NoggingsThatAreNotInsertedCantBeSet()
    {
        var vm = CreateTab(new NoggingInfo { InsertNoggings = true });
        // The read-only switch is observed through PropertyChangedMy, so that handler is attached
        // to the rows before insertNoggings_Rule is toggled.
        vm.RuleParameters.SetPropertyChangedEventHandler(vm.PropertyChangedMy);
        Assert.False(vm.RuleParameters.FindParameter("BayType").ReadOnly);

        vm.RuleParameters.FindParameter("insertNoggings_Rule").ValueString = "False";

        Assert.True(vm.RuleParameters.FindParameter("BayType").ReadOnly);
        Assert.True(vm.RuleParameters.FindParameter("ruleUseShortNoggings").ReadOnly);
    }

    [Fact]
    public void ACopiedVerticalFreeNoggingKeepsItsSettings()
    {
        var from = new VerticalFreeNogingInfo { InsertNoggings = true, BayType = BayType.ShortBays };
        from.Settings.Tjoin = false;
        // SillHeaderSplitsNoggingsOnEndPoints starts true, so it is set false to show that the
        // copy takes the source's value rather than the default.
        Assert.True(from.SillHeaderSplitsNoggingsOnEndPoints);
        from.SillHeaderSplitsNoggingsOnEndPoints = false;

        var copy = new VerticalFreeNogingInfo(from, true);

        Assert.True(copy.InsertNoggings);
        Assert.Equal(BayType.ShortBays, copy.BayType);
        Assert.False(copy.Settings.Tjoin);
        Assert.False(copy.SillHeaderSplitsNoggingsOnEndPoints);
    }

    [Fact]
    public void TabsAfterTheFirstAreNumberedInRomanNumbers()
    {
        // Index 1 yields an empty suffix, so the first tab keeps its plain title; later indexes
        // get a leading space before the numeral, as " II" for 2, while GetRomanNumberFromIndex
        // returns the bare numeral, 14 giving "XIV".
        Assert.Equal("", NoggingInfoVM.GetRomanNumberFromIndexSkipFirst(1));
        Assert.Equal(" II", NoggingInfoVM.GetRomanNumberFromIndexSkipFirst(2));
        Assert.Equal("IV", NoggingInfoVM.GetRomanNumberFromIndex(4));
        Assert.Equal("XIV", NoggingInfoVM.GetRomanNumberFromIndex(14));
    }
}

public class InstanceToolSettingsTests
{
    /// <summary>
    /// Depth-first search over the rows: a row whose ValueObject is itself a sequence of rows, such
    /// as a group, is searched before the next sibling, and the first row with the name wins; null
    /// comes back when no row at any depth matches.
    /// </summary>
    private static RuleParameterExtended Find(System.Collections.Generic.IEnumerable<RuleParameterExtended> rps, string name)
    {
        foreach (var rp in rps)
        {
            if (rp.Name == name)
                return rp;
            if (rp.ValueObject is System.Collections.Generic.IEnumerable<RuleParameterExtended> rows && Find(rows, name) is { } found)
                return found;
        }
        return null;
    }

    [Fact]
    public void TheToolSettingsTabWritesTheNoggingCutLimitsBack()
    {
        // The metric display unit makes length rows read millimetres, so 304.8 typed into
        // ruleMinimalNoggingCutLength comes back as 1.0 foot, checked to six decimals.
        var doc = new Autodesk.Revit.DB.Document { DisplayUnitSystem = Autodesk.Revit.DB.DisplayUnit.METRIC };
        var settings = new ToolSettings();
        settings.CheckAndFixToolSettingsCompatability();
        var vm = new InstanceToolSettingsVM(settings, ConfigurationType.Wood);
        vm.CreateRuleParameters(doc, StructuralMaterialType.Wood);

        Find(vm.RuleParameters, "ruleMinimalNoggingCutLength").ValueString = "304.8";
        vm.UpdateFromRuleParameters(doc);

        Assert.Equal(1.0, settings.MinimalNoggingCutLength!.Value, 6);
    }
}
