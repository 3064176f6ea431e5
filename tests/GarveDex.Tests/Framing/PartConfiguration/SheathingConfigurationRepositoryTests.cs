/*
 * Checks the part and sheathing configuration repositories under a temporary
 * ApplicationData_ProductH40 folder that each test clears and deletes in finally. An empty folder
 * yields a "Default Configuration", and a persisted one is listed beside it. The default part and
 * sheathing configurations are then opened in their tree window view models. Each of their tabs
 * must carry data and a TAG that names a key in the add-in's tab templates resource.
 */
using System.IO;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;

namespace GarveDex.Tests.Framing.PartConfiguration;

public class SheathingConfigurationRepositoryTests
{
    [Fact]
    public void ADefaultConfigurationIsSavedWhereNoneIsAndAPersistedOneIsFoundAgain()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        try
        {
            // On an empty folder the repository lists only the default configuration, and a second
            // repository lists it again next to "OSB 12".
            var names = PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository()
                .GetConfigBaseInfo(false).Select(x => x.ConfigurationName);
            Assert.Equal(new[] { "Default Configuration" }, names);

            Assert.True(new SheathingConfigurationVM { ConfigurationName = "OSB 12" }.Persist());

            // Names are sorted before comparing, so the listing order is not relied on.
            var found = PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository()
                .GetConfigBaseInfo(false).Select(x => x.ConfigurationName).OrderBy(x => x);
            Assert.Equal(new[] { "Default Configuration", "OSB 12" }, found);
        }
        finally
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }

    // cNonSheathingPartConfigurationForm and cSheathingConfigurationForm: the window shows each tab of the configuration
    // by the template that its TAG names, which the built part configuration dictionary (TreeConfigWindowHelper) holds.
    [Fact]
    public void TheDefaultConfigurationsShowEveryTabByATemplateOfTheBuiltDictionary()
    {
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        try
        {
            var doc = new Autodesk.Revit.DB.Document();
            // Single expects exactly one part configuration, the default one, in the empty folder;
            // the same holds for sheathing below.
            var tabs = new PartOrSheathingConfigurationTreeWindowVM<PartConfigurationVM>(doc,
                    PartOrSheathingConfigurationVmRepository<PartConfigurationVM>.GetRepository().GetConfigBaseInfo(false).Single())
                .TreeNodes.SelectMany(n => n.TabsProvider).ToList();
            Assert.NotEmpty(tabs);
            tabs.AddRange(new PartOrSheathingConfigurationTreeWindowVM<SheathingConfigurationVM>(doc,
                    PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository().GetConfigBaseInfo(false).Single())
                .TreeNodes.SelectMany(n => n.TabsProvider));

            var addIn = typeof(PartConfigurationVM).Assembly;
            // Reads the tab templates entry of the add-in's WPF resources as raw bytes, decoded as
            // UTF-8 only to search for keys.
            new System.Resources.ResourceReader(addIn.GetManifestResourceStream("GarveDex.g.resources"))
                .GetResourceData("forms/partconfiguration/view/tabtemplates.baml", out _, out var baml);
            // a key stands in the BAML as its length and its characters
            var keys = System.Text.Encoding.UTF8.GetString(baml);
            // A TAG "Studs", for example, is searched as the character with code 5 followed by
            // "Studs"; a tab whose TAG has no such key would have no template to show it.
            foreach (var tab in tabs)
            {
                Assert.NotNull(tab.Data);
                Assert.Contains((char)tab.TAG.Length + tab.TAG, keys);
            }
        }
        finally
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
