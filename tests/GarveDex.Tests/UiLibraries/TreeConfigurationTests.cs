using System.Collections.Generic;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using Xunit;

namespace GarveDex.Tests.UiLibraries;

public class TreeConfigurationTests
{
    private readonly List<string> _calls = new();
    private bool _canRemove;

    private void Add(TreeViewTabProviderWithAddRemove tab) => _calls.Add("add " + tab.TAG);
    private void Remove(TreeViewTabProviderWithAddRemove tab) => _calls.Add("remove " + tab.TAG);
    private bool CanAdd() => true;
    private bool CanRemove() => _canRemove;

    [Fact]
    public void TabCommandsHandTheTabToTheOwnerAndAskItWhetherTheyMayRun()
    {
        var tab = new TreeViewTabProviderWithAddRemoveCommands(
            new WeakAction<TreeViewTabProviderWithAddRemove>(Add),
            new WeakAction<TreeViewTabProviderWithAddRemove>(Remove),
            new WeakFunc<bool>(CanAdd),
            new WeakFunc<bool>(CanRemove)) { TAG = "Studs" };

        Assert.False(tab.RemoveTabCommand.CanExecute(null));
        _canRemove = true;
        Assert.True(tab.RemoveTabCommand.CanExecute(null));

        tab.AddTabCommand.Execute(null);
        tab.RemoveTabCommand.Execute(null);
        Assert.Equal(new[] { "add Studs", "remove Studs" }, _calls);
    }
}
