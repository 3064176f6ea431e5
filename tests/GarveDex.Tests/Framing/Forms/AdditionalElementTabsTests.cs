/*
 * Checks two settings tabs that report back through a callback. The first is the tab of an added
 * vertical element, which tells the dialog when an external element is chosen. The second is the
 * stud split tab, which enables confirming only while its gap is valid. Each test builds rows with
 * CreateRuleParameters, edits a row by name and then reads the settings object.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using Xunit;

namespace GarveDex.Tests.Framing.Forms;

public class AdditionalElementTabsTests
{
    [Fact]
    public void ChoosingAnExternalElementForAnAddedStudIsToldToTheDialogAndKept()
    {
        var told = new List<bool>();
        var info = new AdditionalVerticalInfo { TypeName = "2x4" };
        var vm = new VerAdditionalElementVM(info, ConfigurationType.Wood, new TypesFilter(), told.Add);
        vm.CreateRuleParameters(new Document(), null, ConfigurationType.Wood, StructuralMaterialType.Wood, AdditionalElementType.SupportStudVertical, null, false, true);

        vm.RuleParameters.FindParameter("selectExternalElement").ValueString = "True";
        // The callback runs once with true, the flag is stored on the info, and the type name is
        // left as it was.
        vm.UpdateFromRuleParameters(new Document(), false);

        Assert.Equal(new[] { true }, told);
        Assert.True(info.SelectExternalElement);
        Assert.Equal("2x4", info.TypeName);

        var modified = new VerAdditionalElementVM(info, ConfigurationType.Wood, new TypesFilter(), null);
        // With the two trailing flags swapped, the tab builds no selectExternalElement row at all.
        modified.CreateRuleParameters(new Document(), null, ConfigurationType.Wood, StructuralMaterialType.Wood, AdditionalElementType.SupportStudVertical, null, true, false);
        Assert.Null(modified.RuleParameters.FindParameter("selectExternalElement"));
    }

    [Fact]
    public void ASplitOfStudsCanBeConfirmedOnlyWithAGapThatIsNotNegative()
    {
        var enabled = new List<bool>();
        var settings = new StudSplitSettings { Gap = 0.1 };
        var vm = new SplitStudSettingsVm(settings, "Split", enabled.Add);
        vm.CreateRuleParameters(new Document { DisplayUnitSystem = DisplayUnit.METRIC }, FormShowReason.ModifyTypeConfiguration);
        var gap = vm.RuleParameters.FindParameter("SplitStudGap");

        // A negative gap isn't written to the settings, and the callback gets false.
        gap.ValueString = "-5";
        Assert.Equal(0.1, settings.Gap);
        // In a metric display 304.8 mm is one foot, the internal unit, so the gap becomes 1.0 and
        // the callback gets true.
        gap.ValueString = "304.8";

        Assert.Equal(new[] { false, true }, enabled);
        Assert.Equal(1.0, settings.Gap, 6);
    }
}
