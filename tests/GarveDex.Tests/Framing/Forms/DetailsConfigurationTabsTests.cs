/*
 * Checks the view models of a frame details configuration. It covers how tabs of details on plates
 * are named and written back, when additional detail tabs get their rows, and when the whole
 * configuration counts as valid. Tabs are added to a manager, given rows, edited by row name and
 * written back through the manager; the test then reads the configuration objects that the tabs
 * wrap.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.DetailsOnPlateVM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using Xunit;

namespace GarveDex.Tests.Framing.Forms;

public class DetailsConfigurationTabsTests
{
    [Fact]
    public void TheDetailsTabsOfAConfigurationAreNamedInTurnAndWriteBackToTheirOwnTabTheTypeThatPlacingFinds()
    {
        var doc = new Document();
        // A screw type with the same name as the bolt, so only the family decides which type the
        // tab finds.
        doc.Add(new FamilySymbol { Name = "M12", FamilyName = "Screw" });
        var bolt = doc.Add(new FamilySymbol { Name = "M12", FamilyName = "Bolt" });
        var configuration = new FrameDetailsConfiguration();
        configuration.DetailsOnPlates.AdditionalTabs.Add(new VerticalHolesElementInfo { TypeName = "M12", TypeFamilyName = "Screw" });
        var manager = new DetailsOnPlateVmManager(doc, "", null, ConfigurationType.Wood);
        // The first tab wraps DetailsOnPlates itself, and each further tab wraps one of its
        // additional tabs.
        manager.Add(new VerticalHolesElementVM(configuration.DetailsOnPlates, ConfigurationType.Wood, true, false, "Details", null));
        configuration.DetailsOnPlates.AdditionalTabs.ForEach(t => manager.Add(new VerticalHolesElementVM(t, ConfigurationType.Wood, true, false, "", null)));
        manager.CreateRuleParameters();
        // Names are given in turn from the base name: the first tab keeps it and the second gets
        // the II suffix.
        manager.UpdateNames("Details");

        var second = manager.ViewModels[1];
        second.RuleParameters.FindParameter("insertDetails_Rule").ValueString = "True";
        // The type row is named by the tab's group name followed by ruleBeamType, and it takes the
        // bolt's UniqueId.
        second.RuleParameters.FindParameter(second.GroupName + "ruleBeamType").ValueString = bolt.UniqueId;
        manager.UpdateFromRuleParameters(doc);

        Assert.Equal(new[] { "Details", "Details II" }, manager.ViewModels.ConvertAll(x => x.DisplayName));
        Assert.True(configuration.DetailsOnPlates.AdditionalTabs[0].InsertDetails);
        Assert.Same(bolt, configuration.DetailsOnPlates.AdditionalTabs[0].GetDefaultSymbol(doc, 0));
        // Only the second tab was edited. So the additional tab gets the flag and the bolt, while
        // the main DetailsOnPlates keeps InsertDetails false.
        Assert.False(configuration.DetailsOnPlates.InsertDetails);
    }

    [Fact]
    public void AdditionalDetailsGetTheirRowsOnlyOnceTheDocumentAndTypesAreGiven()
    {
        var configuration = new FrameDetailsConfiguration();
        configuration.AdditionalDetails.AdditionalTabs.Add(new VerticalHolesElementInfo { InsertDetails = true });
        var manager = new AdditionalDetailVmManager();
        configuration.AdditionalDetails.AdditionalTabs.ForEach(t => manager.Add(new AdditionalDetailsVM(t, string.Empty)));
        // Right after construction the tab has no rows at all.
        Assert.Empty(manager.ViewModels[0].RuleParameters);

        manager.CreateRuleParameters(new Document(), "", null, ConfigurationType.Wood);
        manager.ViewModels[0].RuleParameters.FindParameter("insertDetails_Rule").ValueString = "False";
        manager.UpdateFromRuleParameters(new Document());

        // The False written into the row reached the wrapped tab, which was created with
        // InsertDetails true.
        Assert.False(configuration.AdditionalDetails.AdditionalTabs[0].InsertDetails);
    }

    [Fact]
    public void ADetailsConfigurationIsValidOnlyWhileTheProjectHoldsTheTypesOfAllItsTabs()
    {
        var doc = new Document();
        doc.Add(new FamilySymbol { Name = "M12", FamilyName = "Bolt" });
        var previous = GLOBAL_SETTINGS.DocumentStatic;
        // IsAllTypesValid looks types up through this static document, so it is swapped for the
        // test document and set back afterward.
        GLOBAL_SETTINGS.DocumentStatic = doc;
        var configuration = new FrameDetailsConfiguration();
        configuration.DetailsOnStud.TypeFamilyName = "Bolt";
        configuration.DetailsOnStud.TypeName = "M12";
        var valid = FrameDetailsConfigurationUtils.IsAllTypesValid(configuration, null);
        configuration.HolesOnPlates.AdditionalTabs.Add(new VerticalHolesElementInfo { TypeFamilyName = "Hole", TypeName = "50" });
        // The Hole type named 50 isn't in the document, so adding a tab for it makes the same
        // configuration invalid.
        var validWithMissingType = FrameDetailsConfigurationUtils.IsAllTypesValid(configuration, null);
        GLOBAL_SETTINGS.DocumentStatic = previous;

        Assert.True(valid);
        Assert.False(validWithMissingType);
    }
}
