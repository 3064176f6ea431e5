/*
 * Tests the dialog logic that picks a dimensioning configuration. It covers which saved
 * configuration is preselected from the last-used setting and when OK is enabled. It also covers
 * how the tree view announces the configuration it shows and saves edits, and how a tab's rules
 * are added and removed. Configurations are written to a temporary folder through one items
 * provider and read back through a second one over the same folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Application;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.Plugin.Providers;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using Prism.Events;
using Xunit;

namespace GarveDex.Tests.Dimensioning;

public class ConfigurationSelectionTests : IDisposable
{
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "smart-dimensions-" + Guid.NewGuid());
    private readonly UIApplication _uiApp;

    public ConfigurationSelectionTests()
    {
        var document = new Document();
        using (new ModelChange(document))
            document.ActiveView = ViewSection.CreateDetail(document, ElementId.InvalidElementId, new BoundingBoxXYZ());
        _uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(document) };
    }

    public void Dispose()
    {
        if (Directory.Exists(_folder))
            Directory.Delete(_folder, true);
    }

    private ItemsProvider ItemsWith(string lastUsed, params string[] names)
    {
        // Also creates the folder, so even with no names and no last-used setting the providers
        // below read an existing, empty folder.
        var items = ItemsProviderFactory.Create(_uiApp, Directory.CreateDirectory(_folder).FullName);
        // Each configuration gets one structural framing rule named after it, which the first test
        // reads back to check the right one was loaded.
        foreach (var name in names)
            items.MeasureConfigRepository.Save(new MeasureConfiguration { Name = name, Rules = { new MeasureRule { Category = (long)BuiltInCategory.OST_StructuralFraming, Name = name + " rule" } } });
        if (lastUsed != null)
            items.AppSettingsRepository.Save(new AppSettings { Name = "AppSettings", LastUsedConfigurationName = lastUsed });
        // A second provider over the same folder, so the tests see only what was saved to disk.
        return ItemsProviderFactory.Create(_uiApp, _folder);
    }

    private static ConfigurationSelectionMainViewModel Selection(ItemsProvider items)
        => new(items.AvailableConfigurationRepository, new MainTreeViewModelProvider(items, load: true, setupForMeasureConfig: true), items.LastConfigProvider);

    [Fact]
    public void TheLastUsedConfigurationIsChosenAndItsRulesAreReadBackForTheRun()
    {
        var items = ItemsWith("Walls", "Floors", "Walls");

        var selection = Selection(items);

        Assert.Equal(new[] { "Floors", "Walls" }, selection.Configurations.OrderBy(n => n));
        // The last-used name from the app settings is preselected because a configuration with
        // that name exists.
        Assert.Equal("Walls", selection.SelectedConfiguration);
        Assert.Equal("Walls rule", items.MeasureConfigRepository.Get(selection.SelectedConfiguration).Value.Rules.Single().Name);
    }

    [Fact]
    public void WithoutALastUsedOneThatStillExistsTheFirstIsChosenAndWithNoneOkIsOff()
    {
        var empty = Selection(ItemsWith(null));
        // With nothing to choose, nothing is selected and OK cannot run.
        Assert.Null(empty.SelectedConfiguration);
        Assert.False(empty.OkCommand.CanExecute(null));

        // A last-used name with no saved configuration is ignored, and the first configuration,
        // Floors, is chosen.
        Assert.Equal("Floors", Selection(ItemsWith("Deleted", "Floors")).SelectedConfiguration);
    }

    [Fact]
    public void TheTreeShowsTheChosenConfigurationAndAfterAChangeOfRepositoryOnlyThatOne()
    {
        var items = ItemsWith(null, "Floors", "Walls");
        var events = new EventAggregator();
        var shown = new List<string>();
        // Records each configuration the tree announces through the change event.
        events.GetEvent<MeasureConfigurationChangeEvent>().Subscribe(c => shown.Add(c.Name));
        var tree = new TreeConfigurationSelectionViewModel(items.MeasureConfigRepository, events);

        tree.Load("Walls");
        tree.SelectedMeasureConfiguration.Model.Rules.Add(new MeasureRule { Name = "Added" });
        tree.SaveConfigCommand.Execute(null);
        // The one-item repository limits the tree to Floors, taken from the full repository.
        tree.ChangeRepository(new OneItemRepository<MeasureConfiguration>(items.MeasureConfigRepository, "Floors"));

        // Exactly two announcements, for loading Walls and for switching repositories; saving the
        // edit raised none.
        Assert.Equal(new[] { "Walls", "Floors" }, shown);
        Assert.Equal("Floors", tree.Configurations.Single().Name);
        // The rule added in the tree was saved with Walls, next to its original rule.
        Assert.Equal(2, items.MeasureConfigRepository.Get("Walls").Value.Rules.Count);
    }

    [Fact]
    public void ATabsRulesAreAddedAndRemovedInTabOrder()
    {
        var first = new MeasureRule { Name = "Studs" };
        var second = new MeasureRule { Name = "Studs" };
        var node = new MeasureRuleWrapper(new List<MeasureRule> { first }, true);

        // Both rules share a name, so the assertions follow them by position: the added rule goes
        // last, and removing the first leaves only the second.
        node.AddRule(second);
        Assert.Equal(new[] { first, second }, node.GetRules());

        node.RemoveRule(first);
        Assert.Equal(new[] { second }, node.GetRules());
        // Built from a single rule, the wrapper's list holds just that rule.
        Assert.Equal(new[] { first }, new MeasureRuleWrapper(first, true).GetRules());
    }
}
