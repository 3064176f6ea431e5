/*
 * Checks that unticking a layer type in the configurations filter tab hides it from the cached
 * filter, and that it stays unticked when the tab is fetched again.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;
using Xunit;

namespace GarveDex.Tests.Framing.Forms;

public class FrameConfigurationsFilterTests
{
    [Fact]
    public void ALayerTypeUntickedInTheFilterTabIsNoLongerOfferedAndTheTabShowsItUntickedNextTime()
    {
        var tab = FrameConfigurationsFilterVm.Get();
        // Rows are named configurationsFilter followed by the layer type's name.
        tab.RuleParameters.FindParameter("configurationsFilter" + FrameLayerType.Sheeting).ValueString = "False";

        // After Update, the cached provider's filter reflects the unticked row.
        tab.Update();

        var filter = FrameConfigurationsFilterProvider.GetCached();
        Assert.False(filter.IsVisible(FrameLayerType.Sheeting));
        Assert.True(filter.IsVisible(FrameLayerType.Frame));
        Assert.False(FrameConfigurationsFilterVm.Get().RuleParameters.FindParameter("configurationsFilter" + FrameLayerType.Sheeting).GetValueBoolean());
    }
}
