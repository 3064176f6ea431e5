/*
 * Checks two things. First, the add and remove tab commands pass their tab to the owner's weak
 * delegates and ask the owner's CanAdd and CanRemove. Second, every binding inside a DataType
 * template of three framing XAML dictionaries names a property of that type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using Xunit;

namespace GarveDex.Tests.UiLibraries;

public class TreeConfigurationTests
{
    /// <summary>
    /// _calls records the owner's calls in order, together with the tab's TAG. _canRemove drives
    /// the remove command's CanExecute.
    /// </summary>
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

        // CanExecute asks CanRemove on every call, so flipping _canRemove changes its answer.
        Assert.False(tab.RemoveTabCommand.CanExecute(null));
        _canRemove = true;
        Assert.True(tab.RemoveTabCommand.CanExecute(null));

        tab.AddTabCommand.Execute(null);
        tab.RemoveTabCommand.Execute(null);
        Assert.Equal(new[] { "add Studs", "remove Studs" }, _calls);
    }

    // The tree configuration windows' dictionaries: a template of a data type binds members that the type has.
    [Fact]
    public void TheTemplatesOfADataTypeBindMembersOfThatType()
    {
        var addIn = typeof(TreeViewNodeProvider).Assembly;
        var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        // Climbs from the output folder to the one holding GarveDex.csproj.
        while (!File.Exists(Path.Combine(root.FullName, "GarveDex.csproj")))
            root = root.Parent;
        // Only top-level elements with a DataType attribute are checked. The paths are relative to
        // the FramingExtensions4D src folder.
        var templates = new[] { "Forms/PartConfiguration/View/TabTemplates.xaml", "Forms/FramingDimensioning/UI/Resources/TemplateResources/TabTemplates.xaml", "Forms/Dictionaries/HeaderTemplates.xaml" }
            .SelectMany(path => XDocument.Load(Path.Combine(root.FullName, "002_GarveDexRevitFramingExtensions4D/src", path)).Root.Elements())
            .Where(template => template.Attribute("DataType") != null).ToList();

        Assert.NotEmpty(templates);
        foreach (var template in templates)
        {
            // The DataType gives an xmlns prefix and a type name. The prefix's namespace, without
            // "clr-namespace:", joined to the name gives the full type name. GetType with
            // throwOnError fails the test on an unknown type.
            var name = Regex.Match(template.Attribute("DataType").Value, @"\{x:Type (\w+):(\w+)\}");
            var type = addIn.GetType(template.GetNamespaceOfPrefix(name.Groups[1].Value).NamespaceName.Substring("clr-namespace:".Length) + "." + name.Groups[2].Value, true);
            // Only attribute values that start with {Binding and a word are checked, and that word
            // must be a public property of the type.
            foreach (var binding in template.Descendants().Attributes().Select(a => Regex.Match(a.Value, @"^\{Binding (\w+)")).Where(m => m.Success))
                Assert.True(type.GetProperty(binding.Groups[1].Value) != null, type.Name + "." + binding.Groups[1].Value);
        }
    }
}

