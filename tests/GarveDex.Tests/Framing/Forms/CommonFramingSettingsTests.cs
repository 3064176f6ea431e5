/*
 * Checks the common framing settings tab: which family types it offers for studs and plates, how a
 * chosen type's section is written back, and how its use-for-all switch unlocks another tab's
 * rows. FramingType adds a structural framing type with b and h parameters to a test document.
 * Rows are found by a group name followed by "rule" and the field, so CommonTypeInfoBase and
 * GroupHorizontalCommonType prefix the stud and plate rows.
 */
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Xunit;

namespace GarveDex.Tests.Framing.Forms;

public class CommonFramingSettingsTests
{
    /// <summary>
    /// The category lets the tab offer the type, and b and h carry the section sizes that the tab
    /// reads.
    /// </summary>
    private static FamilySymbol FramingType(Document doc, string name, double b, double h)
    {
        var type = doc.Add(new FamilySymbol { Name = name, FamilyName = "Timber", Category = new Category(BuiltInCategory.OST_StructuralFraming) });
        type.AddParameter(new Parameter(new InternalDefinition("b"), StorageType.Double, b));
        type.AddParameter(new Parameter(new InternalDefinition("h"), StorageType.Double, h));
        return type;
    }

    [Fact]
    public void TheCommonSettingsTabOffersTheFramingTypesAndATypeChosenBringsItsSectionToTheStudsOrPlates()
    {
        var doc = new Document();
        var stud = FramingType(doc, "45x145", 0.15, 0.48);
        var plate = FramingType(doc, "45x95", 0.15, 0.31);
        // A symbol with no framing category, which the tab has to leave out of its list.
        doc.Add(new FamilySymbol { Name = "Chair", FamilyName = "Furniture" });
        var settings = new CommonFramingSettings { ConfigType = ConfigurationType.Wood };
        var tab = new CommonFramingSettingsVM(settings, new TypesFilter(), ConfigurationType.Wood);
        var rows = tab.VerticalAndHorizontalElementsRules.GroupParameters;
        // The rows as the tab's CreateRuleParameters makes them (its enum captions are WPF's: not under Mono).
        var filter = GLOBAL_STATE.GetFamilyFilter(doc, ConfigurationType.Wood);
        var strict = GLOBAL_STATE.GetFamilyStrictByFiltervalue(ConfigurationType.Wood);
        tab.CreateRuleParameters(rows, doc, "", new BeamTypesCahce(), filter, true, false, strict, null, true);
        // The horizontal type rows are built into the same collection under their own group name,
        // so both type rows are found in rows.
        tab.horizontalTypeVM.CreateRuleParameters(rows, doc, "", new BeamTypesCahce(), filter, true, false, strict, "GroupHorizontalCommonType", true);

        var studType = rows.FindParameter("CommonTypeInfoBaseruleBeamType");
        // Only the two framing types are offered, in the order they were added.
        Assert.Equal(new[] { "45x145", "45x95" }, studType.ComboBoxRevitVMDataContext.Items.Select(x => x.Name));
        studType.ValueString = stud.UniqueId;
        // Each type choice goes through PropertyChangedMy before UpdateFromRuleParameters writes
        // the settings back.
        tab.PropertyChangedMy(studType, null);
        var plateType = rows.FindParameter("GroupHorizontalCommonTyperuleBeamType");
        plateType.ValueString = plate.UniqueId;
        tab.PropertyChangedMy(plateType, null);
        tab.UpdateFromRuleParameters(doc);

        Assert.Equal(("Timber", "45x145"), (settings.TypeFamilyName, settings.TypeName));
        // The depth comes from the type's h parameter: 0.48 here and 0.31 for the plates.
        Assert.Equal(0.48, settings.Depth, 3);
        Assert.Equal("45x95", settings.HorizontalPlatesTypeInfo.TypeName);
        Assert.Equal(0.31, settings.HorizontalPlatesTypeInfo.Depth, 3);
        // The plate type's stored family and type name resolve back to the same symbol in the
        // document.
        Assert.Same(plate, settings.HorizontalPlatesTypeInfo.GetDefaultSymbol(doc, 0));
    }

    [Fact]
    public void TurningUseForAllOffUnlocksTheWidthAndDepthOfAnotherTab()
    {
        var doc = new Document();
        var tab = new CommonFramingSettingsVM(new CommonFramingSettings { ConfigType = ConfigurationType.Wood }, new TypesFilter(), ConfigurationType.Wood);
        // The switch row is added to the tab's own group, set to false.
        tab.VerticalAndHorizontalElementsRules.GroupParameters.Add(RuleParameterExtended.CreateBooleanParameter("UseForAllFramingElementsStud", "", false));
        // another tab's type rows, named by their group as the studs' or a join's are, locked while the switch was on
        var other = new CommonTypeInfoBase { GroupName = "Other" };
        var rows = new ObservableCollectionEx<RuleParameterExtended>();
        new CommonTypeInfoBaseVM(other, new TypesFilter(), ConfigurationType.Wood)
            .CreateRuleParameters(rows, doc, "", new BeamTypesCahce(), null, true, false, false, null, true);
        rows.FindParameter("OtherruleWidth").ReadOnly = rows.FindParameter("OtherruleDepth").ReadOnly = true;

        // what the configuration window does when the switch is turned off
        tab.SetForAll(false, rows, other.GroupName, false);

        // SetForAll with false found the rows through the group name Other and cleared ReadOnly on
        // both of them.
        Assert.False(rows.FindParameter("OtherruleWidth").ReadOnly);
        Assert.False(rows.FindParameter("OtherruleDepth").ReadOnly);
    }
}
