/*
 * Checks that the opening configuration tabs hand edited custom joins back to the configuration
 * they were built over. For a door, OpeningVmsManager builds one tab per stud type and leaves out
 * sill and bottom cripple. A connection set on the header tab's customJoinRuleParameter row
 * reaches FrameInfoOpeningConfig.Header once the manager and then the configuration are updated.
 * For joined openings, the trimmer, bottom trimmer and top cripple view models share one
 * EventAggregator. Each is updated separately and writes its row into JoinedOpeningConfig.
 */
using System.Linq;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using Prism.Events;
using Xunit;

namespace GarveDex.Tests.Framing.Forms;

public class OpeningConfigurationTabsTests
{
    [Fact]
    public void ADoorsTabsLeaveOutSillAndBottomCrippleAndAnEditedBlockReachesTheConfiguration()
    {
        // The configuration's own rows are created before the manager's, and the manager is given
        // the same config instance, so later updates land in it.
        var config = new FrameInfoOpeningConfig { OpeningType = WallOpeningType.Door };
        config.CreateRuleParameters(null, "", "    ", ConfigurationType.Wood, StructuralMaterialType.Wood);
        var manager = new OpeningVmsManager(new TypesFilter(), false, new EventAggregator(), null);
        manager.CreateRuleParameters(config, null, null, ConfigurationType.Wood, StructuralMaterialType.Wood, true, false);

        // Tab order follows stud type, so for a door index 2 below is the header stud tab: king,
        // trimmer, header, top cripple.
        var tabs = manager.GetTabs().Cast<CustomJoinVmBase>().ToList();
        Assert.Equal(new[] { StudType.KingStud, StudType.TrimmerStud, StudType.HeaderStud, StudType.TopCrippleStud },
            tabs.Select(x => x.StudsType).ToArray());

        var header = new CustomConnectionBase();
        tabs[2].RuleParameters.FindParameter("customJoinRuleParameter").ValueObject = header;
        // The manager writes its tabs into config before config updates from its own rows;
        // Assert.Same then shows the connection object is handed through as the same instance.
        manager.UpdateFromRuleParameters(config, null, null, false);
        config.UpdateFromRuleParameters(null);

        Assert.Same(header, config.Header);
    }

    [Fact]
    public void TheJoinedOpeningsTabsWriteTheirRowsBackIntoTheConfiguration()
    {
        var config = new JoinedOpeningConfig { JoinType = OpeningOpeningJoinType.WindowToWindow };
        var ea = new EventAggregator();
        var trimmerVm = new JoinedTrimmerVM(new TypesFilter(), ea, null);
        trimmerVm.CreateRuleParameters(config, null, null, ConfigurationType.Wood);
        var bottomTrimmerVm = new JoinedBottomTrimmerVM(new TypesFilter());
        bottomTrimmerVm.CreateRuleParameters(config, null, null, ConfigurationType.Wood);
        // The top cripple view model wraps config.CrippleSettings directly, and the trimmer view
        // model and the manager share the aggregator ea with it.
        var manager = new JoindeOpeningVmsManager(ea) { TopCripple = new CustomTopCrippleVm(config.CrippleSettings, new TypesFilter(), null, ea) };
        manager.TopCripple.CreateRuleParameters(null, ConfigurationType.Wood, StructuralMaterialType.Wood, config);
        // Builds the trimmer tabs for a window-to-window join; GeTrimmerVms().Single() below
        // expects exactly one of them.
        manager.CreateJoinedTrimmerRuleParameters(config.Trimmer, ConfigurationType.Wood, StructuralMaterialType.Wood, null, null,
            new TypesFilter(), false, config.JoinType);

        trimmerVm.RuleParameters.FindParameter("includeOpeningSideOffsets").ValueString = "False";
        var trimmerBlock = new CustomConnectionBase();
        // One join item with a count of 2 gives the trimmer a defined beam, which HasDefinedBeams
        // confirms after the update.
        trimmerBlock.Definition.Items.Add(new CustomJoinItem { JoinItemDefinition = new JoinItemDefinition { Count = 2 } });
        ((CustomJoinVmBase)manager.GeTrimmerVms().Single()).RuleParameters.FindParameter("customJoinRuleParameter").ValueObject = trimmerBlock;
        var doublePosition = new CustomConnectionBase();
        bottomTrimmerVm.RuleParameters.FindParameter("customJoinRuleParameter").ValueObject = doublePosition;
        var cripples = new CustomConnectionBase();
        manager.TopCripple.RuleParameters.FindParameter("customJoinRuleParameter").ValueObject = cripples;

        // Each view model is updated on its own; the top cripple uses UpdateRuleParameters rather
        // than UpdateFromRuleParameters.
        trimmerVm.UpdateFromRuleParameters();
        manager.UpdateFromRuleParameters();
        bottomTrimmerVm.UpdateFromRuleParameters();
        manager.TopCripple.UpdateRuleParameters();

        // CrippleSettings is replaced by the row's connection object itself, as Assert.Same shows,
        // not merely filled from it.
        Assert.False(config.Trimmer.IncludeOpeningSideOffsets);
        Assert.True(config.Trimmer.HasDefinedBeams());
        Assert.Same(doublePosition, config.BottomTrimmer.DoublePositionBlock);
        Assert.Same(cripples, config.CrippleSettings);
    }
}
