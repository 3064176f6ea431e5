/*
 * Runs project set-up commands, select menu items and frame numbering through Core against one
 * in-memory model. Each dialog a command opens is answered by clicking its OK or Cancel button.
 * Settings files are deleted before and after each test, so a test never sees another's choices.
 * Each test gets its own temp folder, deleted on dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using GarveDex.CommonControls.Services;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FloorPlus.Commands.Assembly;
using GarveDex.Revit.FloorPlus.Commands.TemplateProject;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Forms;
using GarveDex.Tests.SortAndCope;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;
using Result = Autodesk.Revit.UI.Result;

namespace GarveDex.Tests.Framing.Setup;

/// <summary>
/// The project set-up commands (the configurations folder, the template file), the select menu's items and the frame
/// members' numbering, run through Core.
/// </summary>
public class ProjectSetupCommandTests : IDisposable
{
    private readonly CopingModel _model = new CopingModel();
    /// <summary>
    /// Each test instance gets a new temp folder, named with a GUID, for the template files it
    /// writes.
    /// </summary>
    private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "setup-" + Guid.NewGuid())).FullName;
    /// <summary>
    /// These are the two settings files the tests write. The constructor and Dispose delete both.
    /// </summary>
    private readonly string[] _settings = { ConfigurePathsController.SettingsFileName, ConfigureRevitTemplateFilesConfig.SettingsFileName };

    public ProjectSetupCommandTests()
    {
        // Mono's file dialog opens on the desktop where the folder it showed last is gone, and stops at a message
        // where the desktop is missing too, as on a machine without one.
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
        // Deleting the settings first makes every test start with no chosen folder and no
        // template.
        foreach (var name in _settings) File.Delete(ApplicationData.GetFileName(name, false));
    }

    public void Dispose()
    {
        foreach (var name in _settings) File.Delete(ApplicationData.GetFileName(name, false));
        Directory.Delete(_folder, true);
    }

    private Result Run(string action, Action<Form> answer)
    {
        var core = new Core { UiApp = _model.UiApp, Action = action, TransactionName = action };
        // form => true answers every form the command opens, and the answer clicks the chosen
        // button.
        using (CopingModel.Answer(form => true, answer))
            core.StartProtected();
        return core.Result;
    }

    [Fact]
    public void ConfigurePathsKeepsTheChosenFolderWhereTheConfigurationsAreReadAndACancelledDialogKeepsTheOldOne()
    {
        Assert.Equal(Result.Cancelled, Run(nameof(cConfigurePaths), form => ((Button)form.CancelButton).PerformClick()));
        // A cancelled dialog writes no settings file.
        Assert.False(File.Exists(ApplicationData.GetFileName(ConfigurePathsController.SettingsFileName, false)));

        Assert.Equal(Result.Succeeded, Run(nameof(cConfigurePaths), form => ((Button)form.AcceptButton).PerformClick()));
        string chosen;
        using (var stream = File.OpenRead(ApplicationData.GetFileName(ConfigurePathsController.SettingsFileName, false)))
            chosen = (string)new System.Xml.Serialization.XmlSerializer(typeof(string)).Deserialize(stream);
        Assert.True(Directory.Exists(chosen));
        // The active location read back matches the folder that was written.
        Assert.Equal(chosen, ConfigurePathsController.Create().GetActiveLocation());
    }

    [Fact]
    public void TemplateFilePathConfigurationNamesTheChosenTemplateForTheShopDrawings()
    {
        var template = Path.Combine(_folder, "framing.rte");
        File.WriteAllText(template, "");
        // No template is configured yet, so the lookup returns null.
        Assert.Null(ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists());

        var result = Run(nameof(cRevitTemplateFilePathConfiguration), form =>
        {
            // The ComboBox of exactly that type with empty text is the template path box. The path
            // is typed into it before OK is clicked.
            form.Controls.OfType<ComboBox>().Single(box => box.GetType() == typeof(ComboBox) && box.Text == "").Text = template;
            ((Button)form.AcceptButton).PerformClick();
        });

        Assert.Equal(Result.Succeeded, result);
        Assert.Equal(template, ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists());
    }

    [Fact]
    public void TransferProjectStandartsCopiesTheTemplatesFramingTypesThatTheDocumentLacks()
    {
        var path = Path.Combine(_folder, "standards.rte");
        File.WriteAllText(path, "");
        using (var stream = File.Create(ApplicationData.GetFileName(ConfigureRevitTemplateFilesConfig.SettingsFileName, false)))
            new System.Xml.Serialization.XmlSerializer(typeof(string)).Serialize(stream, path);
        var template = new Document("standards", path);
        FramingType(template, "2x4");
        FramingType(template, "2x6");
        // The document already has 2x4, so only 2x6 should be copied.
        FramingType(_model.Document, "2x4");

        var core = new Core { UiApp = _model.UiApp, Action = nameof(cTransferProjectStandarts), TransactionName = "Transfer" };
        core.StartProtected();

        Assert.Equal(Result.Succeeded, core.Result);
        // Both names appear once, so the existing 2x4 was not duplicated.
        Assert.Equal(new[] { "2x4", "2x6" }, new FilteredElementCollector(_model.Document).OfClass(typeof(FamilySymbol)).ToElements().Select(x => x.Name).OrderBy(x => x));
    }

    private static void FramingType(Document doc, string name) =>
        doc.Add(new FamilySymbol { Name = name, Category = Category.GetCategory(doc, BuiltInCategory.OST_StructuralFraming) });

    [Fact]
    public void TheSelectMenusItemsRunTheirSelectionsThroughCore()
    {
        var picked = _model.Document.Add(new FamilyInstance());
        _model.UiApp.ActiveUIDocument.Selection.AddPick(picked.Id);
        // Each action runs with the same FamilyInstance picked and must end Succeeded.
        foreach (var action in new[] { "cSelectElementsInFrame", "cSelectSameElementTypeElementInFrame", "cSelectElementsInAllFrames", "cSelectElementsInFramesByLevel", "cSelectAll", "cSelectAllElementsInAllFrames" })
        {
            var core = new Core { UiApp = _model.UiApp, Action = action, TransactionName = action };
            core.StartProtected();
            Assert.Equal(Result.Succeeded, core.Result);
        }
    }

    [Fact]
    public void NumberFrameElementsNumbersTheStructuralFramingByTheUsersConfiguration()
    {
        var framingFolder = Path.Combine(SortMarkLink.GetUserSortMarkPath(), BuiltInCategory.OST_StructuralFraming.ToString());
        Directory.CreateDirectory(framingFolder);
        // The configuration sorts by "Size" and writes to "Mark". It is saved in the user's
        // sort-mark folder for structural framing.
        var config = new SMConfig(Category.GetCategory(_model.Document, BuiltInCategory.OST_StructuralFraming), "Mark") { ConfigurationName = "By size" };
        config.ParamsSortBy.Add(SMParameter.FromName("Size"));
        using (var stream = File.Create(Path.Combine(framingFolder, "bysize.xml")))
            new System.Xml.Serialization.XmlSerializer(config.GetType()).Serialize(stream, config);
        // 2x6 sits at x = 0 and 2x4 at x = 1, so position order and size order disagree.
        var members = new[] { Member("2x6", 0), Member("2x4", 1) };
        var core = new Core { UiApp = _model.UiApp, Action = nameof(cNumberFrameElements), TransactionName = "Numbering" };
        try
        {
            // Only the FormSortMark window is answered, with OK.
            using (CopingModel.Answer(form => form is FormSortMark, form => ((Button)form.AcceptButton).PerformClick()))
                core.StartProtected();
        }
        finally
        {
            // The configuration folder is removed even when the command throws.
            Directory.Delete(framingFolder, true);
        }

        Assert.Equal(Result.Succeeded, core.Result);
        // Numbering follows size, not position: "2x4" sorts before "2x6", so 2x4 gets "1" and 2x6
        // gets "2".
        Assert.Equal(new[] { "2", "1" }, members.Select(e => e.LookupParameter("Mark").AsString()));
    }

    private Element Member(string size, double x)
    {
        var element = _model.Document.Add(new Element { Category = Category.GetCategory(_model.Document, BuiltInCategory.OST_StructuralFraming), Location = new LocationPoint(new XYZ(x, 0, 0)) });
        // Size and Mark are text parameters, and Mark starts empty so any written value shows.
        element.AddParameter(new Parameter(new InternalDefinition("Size", dataType: SpecTypeId.String.Text), StorageType.String, size));
        element.AddParameter(new Parameter(new InternalDefinition("Mark", dataType: SpecTypeId.String.Text), StorageType.String, ""));
        return element;
    }
}
