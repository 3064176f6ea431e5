/*
 * Most tests build a tab's rows with CreateRuleParameters, edit rows by name, write them back with
 * UpdateFromRuleParameters and check the settings object. The last two differ: one runs the
 * command through a coping model, and the other reads the compiled resources of the window. The
 * repository test points the application data folder at a temporary directory and clears the
 * cached repository before and after its run.
 */
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Tests.SortAndCope;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;
using CacheManager = GarveDex.Revit.FramingExtensions4D.Classes.Cache.GlobalCache.CacheManager;

namespace GarveDex.Tests.Framing.Forms;

/// <summary>
/// The framing configuration window's tabs of a configuration, as OK takes them back (WPF itself doesn't run under
/// Mono: the dialog's rows, their rules and the save are what the window hands on to).
/// </summary>
public class FramingConfigurationWindowTests
{
    [Fact]
    public void AStudSpacingChangedInTheTabsAndOkdIsSavedToTheConfigurationRepository()
    {
        // A fresh temporary folder is set as the product's application data and the cached
        // repository is dropped, so the save and the read below use that folder only.
        var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", folder);
        CacheManager.Remove<WallPlusConfigRepository>();
        try
        {
            var doc = new Document();
            var config = new FrameConfigurationInfo { ConfigurationName = "Exterior" };
            var studs = config.DefaultVerticalStudsInfo;
            studs.Spacing = 0.5;
            studs.CreateRuleParameters(doc, "", "", null, null, ConfigurationType.Wood, null, KingSimpleAndCustomVm.GetNonExistingElementBelongs(), false);
            var changed = 0;
            // The handler is set after the rows are built, so only the edits below are counted.
            studs.PropertyChangedHandler = (sender, e) => changed++;

            studs.RuleParameters.FindParameter("SPACING").SetValueDoubleLength(doc, 0.6);
            ((VerticalSpacingVM)studs.RuleParameters.FindParameter("ruleStudSpacingVM").ValueObject).StudSpacingType = SpacingType.Both;
            studs.UpdateFromRuleParameters(doc);
            // GetConfigurationByName reads back from the repository what Persist wrote, by the
            // configuration name Exterior.
            WallPlusConfigRepository.GetCachedConfigurationsRepository().Persist(config, doc);

            var saved = WallPlusConfigRepository.GetConfigurationByName("Exterior").DefaultVerticalStudsInfo;
            Assert.Equal((SpacingType.Both, 0.6), (saved.StudSpacingType, saved.Spacing));
            // The two edits raised at least two change notifications.
            Assert.True(changed >= 2);
        }
        finally
        {
            // The folder setting and the cached repository are reset even when an assertion fails,
            // so later tests don't reuse the temporary folder, which is then deleted.
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
            CacheManager.Remove<WallPlusConfigRepository>();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void TheSlopedTopOffsetShowsWhileTheToolSettingsEnableItAndOffsetsAreTakenBack()
    {
        var doc = new Document();
        var offsets = new WallOffsetsInfo();
        offsets.CreateRuleParameters(new ToolSettings(), doc, "", "");
        var enable = RuleParameterExtended.CreateBooleanParameter("enableTopSlopedOffset", "", true);

        // Built with default tool settings, the sloped top offset row starts hidden until the tool
        // setting switch turns it on.
        Assert.False(offsets.RuleParameters.FindParameter("TopSlopedOffset").IsVisible);
        offsets.ToolSettingsPropertyChanged(enable, null);
        Assert.True(offsets.RuleParameters.FindParameter("TopSlopedOffsetIsNotOnFramePlane").IsVisible);

        offsets.RuleParameters.FindParameter("TopOffset").SetValueDoubleLength(doc, 0.25);
        offsets.RuleParameters.FindParameter("BottomOffsetIsNotOnFramePlane").ValueString = "True";
        offsets.UpdateFromRuleParameters(doc);
        // The bottom offset wasn't edited and stays 0, while its flag is written as true.
        Assert.Equal((0.25, true, 0.0), (offsets.Offsets.TopOffset, offsets.Offsets.BottomOffsetIsNotOnFramePlane, offsets.Offsets.BottomOffset));
    }

    [Fact]
    public void TurningTheTypesFilterOnShowsItsTabAndIsKeptInTheToolSettings()
    {
        var doc = new Document();
        bool? shown = null;
        // The callback receives whether the types filter tab should show.
        var vm = new TypeToolSettingsVM(new ToolSettings(), doc, show => shown = show);
        vm.CreateRuleParameters(doc, Autodesk.Revit.DB.Structure.StructuralMaterialType.Wood, false);

        vm.RuleParameters.FindParameter("ruleActivateTypesFilter").ValueString = "True";
        vm.UpdateFromRuleParameters(doc);

        Assert.True(shown);
        Assert.True(vm.Base.ActivateTypesFilter);
    }

    [Fact]
    public void TheFramingConfigurationCommandOpensNoWindowOnADocumentWithoutFramingTypesAndAsksToLoadThem()
    {
        var model = new CopingModel();
        var core = new Core { UiApp = model.UiApp, Action = nameof(cFramingConfiguration), TransactionName = nameof(cFramingConfiguration) };

        // Shown runs the command and collects the messages shown while it runs.
        var (result, shown) = CopingModel.Shown(() =>
        {
            core.StartProtected();
            return core.Result;
        });

        Assert.Equal(Result.Failed, result);
        // The command fails and shows the message keyed messageNoFramingTypesLoadFamilies.
        Assert.Contains("messageNoFramingTypesLoadFamilies", shown);
    }

    /// <summary>
    /// PropertyDataTemplateSelector derives from WPF's DataTemplateSelector, which Mono can't load, so its SelectTemplate
    /// doesn't run here: the built window is read instead. MainWindow merges the rows' dictionary by a relative Source
    /// that names a page of the build, and that page sets the "templateSelector" a template for each kind of row that a
    /// framing configuration's tabs hold.
    /// </summary>
    [Fact]
    public void TheConfigurationWindowMergesTheRowTemplatesWithATemplateForEachKindOfRow()
    {
        var pages = new Dictionary<string, byte[]>();
        // The compiled WPF resources form a resource set of pages keyed by lowercase relative
        // path; ReadAll reads each one into memory.
        using (var stream = typeof(GarveDex.Revit.FramingExtensions4D.Forms.MainWindowType).Assembly.GetManifestResourceStream("GarveDex.g.resources"))
        using (var reader = new System.Resources.ResourceReader(stream))
            foreach (System.Collections.DictionaryEntry entry in reader)
                pages[(string)entry.Key] = ReadAll((Stream)entry.Value);
        // Decoding BAML as UTF8 leaves its string literals readable, which is enough for the
        // Contains checks.
        string Text(string page) => System.Text.Encoding.UTF8.GetString(pages[page]);

        // The leading slash lets the match also hold for a page at the resource root; Single fails
        // unless exactly one window page is found.
        var window = pages.Keys.Single(x => ("/" + x).EndsWith("/forms/mainwindow.baml"));
        Assert.Contains("Dictionaries/RuleParameterTemplates.xaml", Text(window));
        // The dictionary's key is the window's folder plus the relative path, lowercased and with
        // .xaml compiled to .baml.
        var rows = window.Substring(0, window.Length - "mainwindow.baml".Length) + "dictionaries/ruleparametertemplates.baml";
        Assert.True(pages.ContainsKey(rows), rows);
        var dictionary = Text(rows);
        foreach (var kind in new[]
                 {
                     "templateSelector", "DefaultnDataTemplate", "BooleanDataTemplate", "DefaultIntegerDataTemplate", "RuleParameterTypeLengthDataTemplate",
                     "DefaultDataTemplateHalfLength", "DefaultDimensionDataTemplate", "LabelDataTemplate", "EnumDataTemplate", "EnumDataTemplateHalfWidth",
                     "EnumImageDataTemplate", "GroupBoxItemsTemplateBlack", "ColumnGroupBoxDataTemplate", "CommonConfigurationSettingsTemplate",
                     "CustomJoinTemplate", "InnerTabsTemplate", "TConnectionWallTypesMappingTemplate", "StudSpacingRestartSettingsDataTemplate",
                     "OpeningElementsSettingsDataTemplate", "FrameOpeningSettingsDataTemplate", "MarksDefinitionsDataTemplate", "FramingIconTemplate",
                 })
            Assert.Contains(kind, dictionary);
    }

    private static byte[] ReadAll(Stream stream)
    {
        // Reads the entry stream to its end into a byte array.
        using var copy = new MemoryStream();
        stream.CopyTo(copy);
        return copy.ToArray();
    }
}
