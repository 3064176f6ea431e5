/*
 * Queues push items, a separator, a split, two stacks and a pulldown on a MenuBuilder through a
 * Menu, then reads the ribbon back from the application to check the items' names, texts,
 * tooltips, help and enabled state. AddMenuItem only queues an item, and BuildMenu turns the queue
 * into one panel of the tab. A second builder on the same application adds a second panel to the
 * same tab.
 */
using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using GarveDex.Revit.MenuBuilder.Ribbon;
using Xunit;
using Command = GarveDex.Revit.MenuBuilder.Command;
using Menu = GarveDex.Revit.MenuBuilder.Ribbon.Menu;

namespace GarveDex.Tests.Start;

[Collection("Start")]
public class MenuBuilderTests
{
    class cFirst { }
    class cSecond { }

    /// <summary>
    /// The localizer answers "First tip" only for "cFirstTooltip" and the key with a leading dollar
    /// sign for every other key, which is why the first button reads "$cFirst". The second delegate
    /// answers null for every key, matching the null LongDescription checked below.
    /// </summary>
    static MenuBuilder Builder(UIControlledApplication application) =>
        new MenuBuilder(application, "GarveDex.dll", key => key == "cFirstTooltip" ? "First tip" : "$" + key, key => null, () => "help");

    [Fact]
    public void ItemsBecomeButtonsSplitsStacksAndDropDownsOnOnePanelOfTheTab()
    {
        var application = new UIControlledApplication(new ControlledApplication(), null);
        var builder = Builder(application);
        var menu = new Menu(builder);
        // The command is kept in a variable so the test can later check that its CreatedButton is
        // the split's second button and that it stays disabled.
        var disabled = (Command)menu.CreatePushItem<cSecond>();
        disabled.Enabled = false;
        builder.AddMenuItem(menu.CreatePushItem<cFirst>());
        builder.AddMenuItem(menu.CreateSeparator());
        builder.AddMenuItem(menu.CreateSplitMenuItem(new SplitMenuItem
        {
            Name = "Split", Title = "Split Title", IsSynchronizedWithCurrentItem = false,
            Items = [menu.CreatePushItem<cFirst>("uniqueFirst"), menu.CreateSeparator(), disabled]
        }));
        builder.AddMenuItem(menu.CreateStackMenuItem(new StackMenuItem { Name = "alone", Items = [menu.CreatePushItem<cSecond>("lone")], ShowMenuItemTitle = false }));
        builder.AddMenuItem(menu.CreateStackMenuItem(new StackMenuItem
        {
            Name = "stack", Items = [menu.CreatePushItem<cFirst>("stacked"), new PulldownMenuItem { Name = "cModify", Items = [menu.CreatePushItem<cSecond>("inPulldown")] }]
        }));

        builder.BuildMenu("Tab", "Panel");
        Builder(application).BuildMenu("Tab", "Second panel");

        Assert.Equal(new[] { "Panel", "Second panel" }, application.GetRibbonPanels("Tab").Select(p => p.Name));
        var items = application.GetRibbonPanels("Tab")[0].GetItems();
        // Separators leave no item, either on the panel or in split.GetItems. The one-item stack
        // "alone" shows up only as its button "lone".
        Assert.Equal(new[] { "cFirst", "Split", "lone", "stacked", "cModify" }, items.Select(i => i.Name));
        var first = (PushButton)items[0];
        Assert.Equal(("$cFirst", typeof(cFirst).FullName, "First tip", null), (first.ItemText, first.ClassName, first.ToolTip, first.LongDescription));
        Assert.Equal("help", first.GetContextualHelp().HelpPath);
        var split = (SplitButton)items[1];
        Assert.Equal(("Split Title", false), (split.ItemText, split.IsSynchronizedWithCurrentItem));
        Assert.Equal(new[] { "uniqueFirst", "cSecond" }, split.GetItems().Select(b => b.Name));
        Assert.False(split.GetItems()[1].Enabled);
        Assert.Same(split.GetItems()[1], disabled.CreatedButton);
        // With ShowMenuItemTitle false the lone button's text is empty.
        Assert.Equal("", items[2].ItemText);
        Assert.Equal("$cModify", items[4].ItemText);
        Assert.Equal(new[] { "inPulldown" }, ((PulldownButton)items[4]).GetItems().Select(b => b.Name));
    }
}
