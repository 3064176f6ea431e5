/*
 * Drives sort and mark the way the numbering setup does. Elements with Size and Mark parameters
 * are put into the CopingModel document, and a by-size SMConfig is serialized to XML in a
 * per-category folder. MarkingController collects the data of the selection, and SortNew shows
 * FormSortMark, which CopingModel.Answer answers. Part numbering runs through Core with the
 * cPartNumbering action, and the QR code test goes through MarkingDataProvider directly. Each
 * instance gets its own temporary folder, made in the constructor and deleted with its contents in
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.Common.DTO;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.ElementExtentions;
using GarveDex.Global;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands.Workshop;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Forms;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.QrBarcode;
using GarveDex.Revit.FramingExtensions4D.SortMark.Dto;
using GarveDex.Tests.SortAndCope;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;
using Result = Autodesk.Revit.UI.Result;

namespace GarveDex.Tests.Framing.SortMark;

/// <summary>
/// Sorting and marking as the numbering setup runs it: the data of the selected elements, then the form.
/// </summary>
public class MarkingControllerTests : IDisposable
{
    private readonly CopingModel _model = new CopingModel();
    /// <summary>
    /// A fresh folder per test instance, so configurations saved by one test never show up in
    /// another.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "sortmark-" + Guid.NewGuid());

    public MarkingControllerTests()
    {
        Directory.CreateDirectory(_folder);
        // Points the static QR and barcode configuration location at this instance's folder; the
        // delegate is global, so every new instance sets it again.
        QrBarcodeConfiguration.AcRevitSortMarkCoreCoreGetActiveConfigurationsLocation = () => _folder;
    }

    public void Dispose() => Directory.Delete(_folder, true);

    /// <summary>
    /// Adds an element of the given category at (x, 0, 0), with a text Size of the given value and
    /// an empty text Mark, the parameter every configuration here writes to.
    /// </summary>
    private Element Stud(string size, double x, BuiltInCategory category = BuiltInCategory.OST_StructuralFraming)
    {
        var element = _model.Document.Add(new Element { Category = Category.GetCategory(_model.Document, category), Location = new LocationPoint(new XYZ(x, 0, 0)) });
        element.AddParameter(new Parameter(new InternalDefinition("Size", dataType: SpecTypeId.String.Text), StorageType.String, size));
        element.AddParameter(new Parameter(new InternalDefinition("Mark", dataType: SpecTypeId.String.Text), StorageType.String, ""));
        return element;
    }

    /// <summary>
    /// Saves a configuration that sorts by Size and writes Mark, as bysize.xml under a subfolder
    /// named after the category. The change callback lets a test alter the configuration before it
    /// is serialized, and folder lets it save somewhere other than the test folder.
    /// </summary>
    private void SaveBySizeConfiguration(Action<SMConfig> change = null, BuiltInCategory category = BuiltInCategory.OST_StructuralFraming, string folder = null)
    {
        var config = new SMConfig(Category.GetCategory(_model.Document, category), "Mark") { ConfigurationName = "By size" };
        config.ParamsSortBy.Add(SMParameter.FromName("Size"));
        change?.Invoke(config);
        var categoryFolder = Directory.CreateDirectory(Path.Combine(folder ?? _folder, category.ToString())).FullName;
        using (var stream = File.Create(Path.Combine(categoryFolder, "bysize.xml"))) new XmlSerializer(typeof(SMConfig)).Serialize(stream, config);
    }

    private CategoryElementsAndParameters DataOfSelection(params Element[] selected)
    {
        _model.Select(selected);
        // The elements are selected first and the data is built for the first element's category;
        // the first test checks that the result is flagged as selection only.
        return MarkingController.Init(new DocumentContainer(_model.UiApp)).SetAnalysisCategory(selected[0].Category).InitializeDataForMarking(true);
    }

    private FormExitCodes Sort(CategoryElementsAndParameters data, DialogResult answer)
    {
        string parameterName = "";
        // Keeps a ModelChange on the document open for as long as SortNew runs and writes marks.
        using var change = new ModelChange(_model.Document);
        // Answers FormSortMark with the given DialogResult as soon as it is shown; in these tests
        // OK ends in Sorted and Yes in QrBarcodeView.
        using (CopingModel.Answer(form => form is FormSortMark, form => { form.DialogResult = answer; }))
            return MarkingController.SortNew(_model.UiApp, data, ref parameterName, out _, _folder, _folder);
    }

    private static string Mark(Element e) => e.LookupParameter("Mark").AsString();

    [Fact]
    public void SortMarkNumbersTheSelectionByTheFoldersConfiguration()
    {
        SaveBySizeConfiguration();
        var studs = new[] { Stud("2x6", 0), Stud("2x4", 1), Stud("2x4", 2) };

        var data = DataOfSelection(studs);

        Assert.True(data.OnlySelection);
        Assert.True(AdditionalCalculatedParamInfoUtils.IsByConfigParam(data.MarkParameter.Uid));
        Assert.Equal(FormExitCodes.Sorted, Sort(data, DialogResult.OK));
        // Equal sizes share one number and 2x4 sorts before 2x6, so both 2x4 studs get 1 and the
        // 2x6 stud gets 2.
        Assert.Equal(new[] { "2", "1", "1" }, studs.Select(Mark));
    }

    [Fact]
    public void PartNumberingNumbersThePartsByTheUsersConfiguration()
    {
        // Part numbering reads the user's sort and mark folder rather than this test's folder, so
        // the configuration is saved there and its Parts subfolder is removed in finally.
        var partsFolder = Path.Combine(SortMarkLink.GetUserSortMarkPath(), BuiltInCategory.OST_Parts.ToString());
        SaveBySizeConfiguration(category: BuiltInCategory.OST_Parts, folder: SortMarkLink.GetUserSortMarkPath());
        var parts = new[] { Stud("2x6", 0, BuiltInCategory.OST_Parts), Stud("2x4", 1, BuiltInCategory.OST_Parts) };
        var core = new Core { UiApp = _model.UiApp, Action = nameof(cPartNumbering), TransactionName = "Part numbering" };
        try
        {
            // Clicks the form's accept button instead of setting a result, going through the
            // button's own handler.
            using (CopingModel.Answer(form => form is FormSortMark, form => ((Button)form.AcceptButton).PerformClick()))
                core.StartProtected();
        }
        finally
        {
            Directory.Delete(partsFolder, true);
        }

        Assert.Equal(Result.Succeeded, core.Result);
        Assert.Equal(new[] { "2", "1" }, parts.Select(Mark));
    }

    [Fact]
    public void PartNumberingWithoutPartsIsCancelled()
    {
        var stud = Stud("2x6", 0);
        var core = new Core { UiApp = _model.UiApp, Action = nameof(cPartNumbering), TransactionName = "Part numbering" };

        core.StartProtected();

        // With only a framing element in the document there are no parts to number, so the command
        // cancels and the stud's Mark stays empty.
        Assert.Equal(Result.Cancelled, core.Result);
        Assert.Equal("", Mark(stud));
    }

    [Fact]
    public void SelectChoosesTheElementsThatPassTheConfigurationsRules()
    {
        var studs = new[] { Stud("2x6", 0), Stud("2x4", 1), Stud("2x4", 2) };
        var data = DataOfSelection(studs);
        string sizeUid = data.Parameters.Single(p => p.Name == "Size").Uid;
        // The filter needs the Uid of the collected Size parameter, so the configuration can only
        // be saved after the data is built; the criterion 2x4 keeps studs 1 and 2.
        SaveBySizeConfiguration(config => config.ElementsFilter.Filters.Add(new PersistedFilterWithBooleanOperation { FilterByGuid = sizeUid, Criteria = "2x4" }));

        Assert.Equal(FormExitCodes.QrBarcodeView, Sort(data, DialogResult.Yes));
        Assert.Equal(new[] { studs[1].Id, studs[2].Id }, _model.UiApp.ActiveUIDocument.Selection.GetElementIds());
        // The Yes path only changes the selection; no Mark is written.
        Assert.Equal(new[] { "", "", "" }, studs.Select(Mark));
    }

    [Fact]
    public void WallsWithoutPhasesAreNotNumbered()
    {
        // Walls made through the stud helper have no phases, so sorting finds nothing to number
        // and shows a message instead.
        var walls = new[] { Stud("200", 0, BuiltInCategory.OST_Walls), Stud("200", 1, BuiltInCategory.OST_Walls) };
        var data = DataOfSelection(walls);

        // Shown returns the sort's result together with the messages displayed while it ran.
        var (result, shown) = CopingModel.Shown(() => Sort(data, DialogResult.OK));

        Assert.Equal(FormExitCodes.NoElements, result);
        Assert.Contains("Elements not found.", shown);
    }

    [Fact]
    public void QrCodesMadeAgainTakeTheImagesOfTheFirstRunAndCountEveryElementMarked()
    {
        // The two sizes differ, and the ElementId Image parameter starts out invalid; it is the
        // mark parameter the codes are written to.
        var studs = new[] { Stud("A/1", 0), Stud("B1", 1) };
        foreach (var stud in studs)
            stud.AddParameter(new Parameter(new InternalDefinition("Image", dataType: SpecTypeId.Reference.Image), StorageType.ElementId, ElementId.InvalidElementId));
        var provider = new MarkingDataProvider(new DocumentContainer(_model.UiApp), null);
        // The collected data is also stored in the provider's category cache before the QR
        // configuration is converted against it.
        var data = provider.CachedCategoryAndElements[BuiltInCategory.OST_StructuralFraming] = provider.CollectDataForCategory(BuiltInCategory.OST_StructuralFraming);
        string Uid(string name) => data.Parameters.Single(p => p.Name == name).Uid;
        var config = new QrBarcodeConfiguration { CategoryId = (long)BuiltInCategory.OST_StructuralFraming, Type = SmConfigType.QrCode, MarkParameter = new EntryGuidAndName { Guid = Uid("Image") } };
        // The configuration's only sort mark part takes the Size parameter.
        config.SortMarkParts.Add(new NumberingPart<EntryGuidAndName>(new EntryGuidAndName { Guid = Uid("Size") }, Uid("Size")));
        var manager = provider.ConvertQrBarcodeConfigToParamInfo(config);
        // Runs one QR code generation inside its own ModelChange and returns the elements reported
        // as marked.
        List<IBimElement> Run()
        {
            var marked = new List<IBimElement>();
            var notMarked = new List<Tuple<IBimElement, RenumberSetParameterResult>>();
            using (new ModelChange(_model.Document))
                manager.GenerateQrBarcodes(data.Elements, ref marked, ref notMarked, false);
            return marked;
        }
        List<ElementId> Images() => new FilteredElementCollector(_model.Document).OfClass(typeof(ImageType)).ToElementIds().ToList();
        // Points the product's application data setting at the test folder for the runs and clears
        // it in finally, so later tests see no leftover value.
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", _folder);
        try
        {
            Run();
            var images = Images();
            var markedAgain = Run();

            // The first run leaves two images; the second run must leave the same images and still
            // report both studs as marked.
            Assert.Equal(2, images.Count);
            Assert.Equal(images, Images());
            Assert.Equal(studs.Select(s => s.Id), markedAgain.Select(x => x.E.Id));
        }
        finally
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
        }
    }
}
