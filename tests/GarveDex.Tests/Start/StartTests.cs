/*
 * Runs the FloorPlus and SortAndCope start-ups against a UIControlledApplication. It checks the
 * ribbon they build, that every button names a command class, that the task executor waits for an
 * ExternalEvent, and that an updater is registered at start and removed at shutdown. It also
 * checks that every XAML dictionary named by a pack URI in the sources is compiled into the
 * add-in. Cases that depend on the product data file run both start-ups inside a fresh AppDomain
 * through Start and read its outcome string back.
 */
using System;
using System.IO;
using System.Linq;
using Forms = System.Windows.Forms;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace GarveDex.Tests.Start;

[Collection("Start")]
public class StartTests
{
    /// <summary>
    /// Each call makes a fresh AddInId, and the updater check below builds its id from
    /// application.ActiveAddInId.
    /// </summary>
    static UIControlledApplication NewApplication() => new UIControlledApplication(new ControlledApplication(), new AddInId(Guid.NewGuid()));

    /// <summary>
    /// The buttons behind an item are either the item itself or a pulldown's members. Each must
    /// name a class in the FloorPlus assembly that implements IExternalCommand. An unknown class
    /// makes GetType return null and IsAssignableFrom return false, and the failure message is the
    /// class name.
    /// </summary>
    static void AssertJoinedToCommands(RibbonItem item)
    {
        var buttons = item is PulldownButton pulldown ? pulldown.GetItems().ToList() : new[] { (PushButton)item }.ToList();
        foreach (var button in buttons)
            Assert.True(typeof(IExternalCommand).IsAssignableFrom(typeof(GarveDex.Revit.FloorPlus.Core).Assembly.GetType(button.ClassName)), button.ClassName);
    }

    [Fact]
    public void BothStartsBuildTheirPanelsOnThePackageTab()
    {
        var application = NewApplication();
        Assert.Equal(Result.Succeeded, new GarveDex.Revit.FloorPlus.Applications.StartUp().OnStartup(application));
        Assert.Equal(Result.Succeeded, new GarveDex.Revit.SortAndCope.Applications.StartUp().OnStartup(application));

        var panels = application.GetRibbonPanels("GarveDex");
        Assert.Equal(new[] { "FloorPlus", "SortAndCope" }, panels.Select(p => p.Name));
        Assert.Equal(new[] { "FrameWallEnds", "cShowAdditionalElementsFloatingMenuRibbon", "cModifyFrame", "cEditElements", "cUpdateFrame", "cDeleteFrame", "cModify",
            "cShowSelectElementsFloatingMenu", "SplitParts", "NumberElements", "CreateAssembly", "cWallLink", "cConfigs", "cSettings" }, panels[0].GetItems().Select(i => i.Name));
        var sortAndCope = (PulldownButton)Assert.Single(panels[1].GetItems());
        Assert.Equal(16, sortAndCope.GetItems().Count);
        foreach (var item in panels.SelectMany(p => p.GetItems()))
            AssertJoinedToCommands(item);

        // The executor only queues the action; it runs once ExternalEvent.ExecuteRaised is called.
        var ran = false;
        GarveDex.Common.Excecutors.AppDomainBasedStatic.TaskExecutor.GetModellesFramingTaskExecutor("Ac.FramingTaskExecutor")(() => ran = true);
        Assert.False(ran);
        ExternalEvent.ExecuteRaised(null);
        Assert.True(ran);

        // FloorPlus's OnShutdown unregisters the FrameCopyTriggerUpdater that its start-up
        // registered.
        var frameCopy = new GarveDex.Revit.FramingExtensions4D.Classes.Analysis.Frame.FrameCopyTriggerUpdater(application.ActiveAddInId).GetUpdaterId();
        Assert.True(UpdaterRegistry.IsUpdaterRegistered(frameCopy));
        Assert.Equal(Result.Succeeded, new GarveDex.Revit.FloorPlus.Applications.StartUp().OnShutdown(application));
        Assert.False(UpdaterRegistry.IsUpdaterRegistered(frameCopy));
    }

    // The XAML dictionaries that the code loads by pack URI ("pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\Forms\...xaml"):
    // after the start, the part assembly each names is the add-in's, whose GarveDex.g.resources holds the page at that path.
    [Fact]
    public void EveryXamlDictionaryThatTheCodeNamesResolvesInTheStartedAddIn()
    {
        var application = NewApplication();
        var start = new GarveDex.Revit.FloorPlus.Applications.StartUp();
        Assert.Equal(Result.Succeeded, start.OnStartup(application));
        try
        {
            var addIn = typeof(GarveDex.Revit.FloorPlus.Core).Assembly;
            // Compiled XAML pages sit in GarveDex.g.resources as .baml entries keyed by lower-case
            // paths. This is why the URI paths below are lower-cased and given the .baml extension
            // before the lookup.
            var resources = new System.Resources.ResourceReader(addIn.GetManifestResourceStream("GarveDex.g.resources"))
                .Cast<System.Collections.DictionaryEntry>().Select(e => (string)e.Key).ToList();
            // Walks up from the output folder to the one holding GarveDex.csproj. If no such
            // folder exists, root becomes null and the loop throws.
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "GarveDex.csproj")))
                root = root.Parent;
            // Source files listed in any left-out.txt are not scanned. The paths are relative to
            // the root, with anything after a # removed.
            var leftOut = Directory.GetFiles(root.FullName, "left-out.txt", SearchOption.AllDirectories)
                .SelectMany(File.ReadAllLines).Select(l => l.Split('#')[0].Trim()).ToList();
            // Scans the src folder of every top-level folder whose name starts with 0 and captures
            // the assembly and path of each pack URI. Backslashes become slashes, and duplicates
            // are dropped.
            var uris = Directory.GetDirectories(root.FullName, "0*").SelectMany(part => Directory.GetFiles(Path.Combine(part, "src"), "*.cs", SearchOption.AllDirectories))
                .Where(f => !leftOut.Contains(f.Substring(root.FullName.Length + 1)))
                .SelectMany(f => System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(f), @"pack://application:,,,/([\w.]+);component[\\/]([\w\\/.]+\.xaml)").Cast<System.Text.RegularExpressions.Match>())
                .Select(m => (Assembly: m.Groups[1].Value, Path: m.Groups[2].Value.Replace('\\', '/').ToLowerInvariant())).Distinct().ToList();

            Assert.NotEmpty(uris);
            foreach (var (assembly, path) in uris)
            {
                Assert.Same(addIn, System.Reflection.Assembly.Load(assembly));
                Assert.Contains(Path.ChangeExtension(path, ".baml"), resources);
            }
        }
        finally
        {
            // Shutdown runs even when an assertion fails, so this start-up's registrations do not
            // reach other tests.
            start.OnShutdown(application);
        }
    }

    [Fact]
    public void WithoutProductDataTheStartFailsAndBuildsNoRibbon()
    {
        // Without a data file both start-ups return Failed and leave no tab or panel, so nothing
        // follows the colon.
        Assert.Equal("Failed, Failed:", StartInOwnDomain(Path.Combine(Path.GetTempPath(), "no-such-products.ini")));
    }

    [Fact]
    public void ConcreteFramingBuildsTheConcreteRibbon()
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
        // The single component carries FramingType Concrete and the display name "Panel", which
        // becomes the panel's name on tab "Tab".
        File.WriteAllLines(path, new[] { "[Package]", "RibbonTabName = Tab", "[Component 2297E6A7-F169-4F68-BCE2-FDA4CC33B25D]", "DisplayName = Panel", "FramingType = Concrete" });
        try
        {
            // FloorPlus succeeds and SortAndCope fails without a panel. FrameWallEnds is a split,
            // so its buttons appear in parentheses.
            Assert.Equal("Succeeded, Failed: Tab/Panel FrameWallEnds(cFrameSidingLayers,cFramingConfiguration,uniqueNameFlooring,cFrameAllLayers,cShowAssemblies,cShowMirrorGroupMenu) " +
                "cShowAdditionalElementsFloatingMenuRibbon cModifyFrame cEditElements cUpdateFrame cDeleteFrame cModify cShowSelectElementsFloatingMenu cWallLink cFramingConfiguration1 cSettings",
                StartInOwnDomain(path));
        }
        finally
        {
            File.Delete(path);
        }
    }

    // Both starts in an application domain of their own (their package and menu state are static), reading the
    // product data file at dataFile; the outcome is their Results and the ribbon built.
    static string StartInOwnDomain(string dataFile)
    {
        // The new domain copies the current setup, so it resolves the same assemblies.
        var domain = AppDomain.CreateDomain("Start", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            domain.SetData(Ac.Products.Package.DataFileKey, dataFile);
            // Start runs inside the new domain and hands its result back as a string stored under
            // "outcome".
            domain.DoCallBack(Start);
            return (string)domain.GetData("outcome");
        }
        finally
        {
            AppDomain.Unload(domain);
        }
    }

    static void Start()
    {
        var application = NewApplication();
        // Any form a start-up opens is closed on each 200 ms tick, so a dialog shown during
        // OnStartup cannot block the call.
        var closer = new Forms.Timer { Interval = 200 };
        closer.Tick += (s, e) => Forms.Application.OpenForms.Cast<Forms.Form>().ToList().ForEach(f => f.Close());
        closer.Start();
        var result = new GarveDex.Revit.FloorPlus.Applications.StartUp().OnStartup(application) + ", " +
            new GarveDex.Revit.SortAndCope.Applications.StartUp().OnStartup(application);
        closer.Stop();
        // Each panel becomes " tab/panel item item …", and all of them are joined after the colon.
        var ribbon = application.GetRibbonTabs().SelectMany(tab => application.GetRibbonPanels(tab).Select(panel => $" {tab}/{panel.Name} " + string.Join(" ",
            panel.GetItems().Select(i => i.Name + (i is SplitButton split ? "(" + string.Join(",", split.GetItems().Select(b => b.Name)) + ")" : "")))));
        AppDomain.CurrentDomain.SetData("outcome", result + ":" + string.Concat(ribbon));
    }
}
