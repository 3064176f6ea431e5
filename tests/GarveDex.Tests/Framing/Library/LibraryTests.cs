/*
 * Checks the family library features. They include opening the library through Core, finding a
 * library family the document already holds, saving the load window's catalogs and overwrite
 * choice, and binding shared parameters from a company catalog's category files. Each test gets
 * its own temporary folder, created in the constructor and deleted in Dispose, since xUnit builds
 * a new instance of the class for every test. CopingModel supplies the UI application and document
 * the commands run against.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FloorPlus;
using GarveDex.Revit.FloorPlus.Commands;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;
using GarveDex.Revit.FramingExtensions4D.Classes.StartUp;
using GarveDex.Tests.SortAndCope;
using GarveDex.Utilities.AppDomainUtils;
using Xunit;

namespace GarveDex.Tests.Framing.Library;

public class LibraryTests : IDisposable
{
    private readonly CopingModel _model = new CopingModel();
    /// <summary>
    /// A GUID in "N" format makes the folder name unique per test instance.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

    public LibraryTests() => Directory.CreateDirectory(_folder);

    public void Dispose() => Directory.Delete(_folder, true);

    /// <summary>
    /// Creates the named subfolder under the test folder and returns its path; calling it again for
    /// the same name returns the same path, as Directory.CreateDirectory does nothing for a folder
    /// that exists.
    /// </summary>
    private string Folder(string name)
    {
        var path = Path.Combine(_folder, name);
        Directory.CreateDirectory(path);
        return path;
    }

    [Fact]
    public void OpenLibraryOpensTheLoadFamilyDialogAtTheToolsLibrary()
    {
        // Core runs the command named by Action without starting a transaction; the test then
        // expects the Load Family command to be posted and the library database path to be among
        // the application's library paths.
        var core = new Core { UiApp = _model.UiApp, Action = nameof(cOpenLibrary), IsStartTransaction = false };
        core.StartProtected();

        Assert.Equal(Result.Succeeded, core.Result);
        Assert.Equal(RevitCommandId.LookupPostableCommandId(PostableCommand.LoadFamily).Name, _model.UiApp.PostedCommand?.Name);
        Assert.Contains(LoadFramingTypesFromLibraryService.GetPathToFamilyLibraryDatabase(), _model.Document.Application.GetLibraryPaths().Values);
    }

    [Fact]
    public void AFamilyOfTheLibraryThatTheDocumentHoldsIsFoundByItsFileName()
    {
        // The files are written empty; the document holds a Beam family but no Stud, so Beam is
        // returned, while Stud, whose file exists, and Plate, with no file, both give null.
        File.WriteAllText(Path.Combine(Folder("A"), "Beam.rfa"), "");
        File.WriteAllText(Path.Combine(Folder("B"), "Stud.rfa"), "");
        var beam = _model.Document.Add(new Family { Name = "Beam" });
        var library = new RfaFilesInDirectories();
        library.Init(new List<string> { Path.Combine(_folder, "A"), Path.Combine(_folder, "B") });

        Assert.Same(beam, library.LoadFamily(_model.Document, "Beam"));
        Assert.Null(library.LoadFamily(_model.Document, "Stud"));
        Assert.Null(library.LoadFamily(_model.Document, "Plate"));
    }

    [Fact]
    public void ACompanyCatalogAndTheOverwriteChoiceOfTheLoadWindowAreSavedAsItsOkSavesThem()
    {
        // The window's model holds a WPF visibility, so the test begins at what its OK saves and its next opening reads.
        ConfigAppDomain.SetValue("ApplicationData_ProductH40", _folder);
        try
        {
            var catalog = new MultiSelectItemWithBrowseCommandModel { Item = Folder("Company"), DisplayName = "Company", IsSelected = true };
            // The second constructor argument comes back as OverwriteParameters, and GetPersisted
            // reads it and the selected catalog path from the folder set just above.
            new LoadFramingTypesFromLibraryModel(new List<MultiSelectItemWithBrowseCommandModel> { catalog }, true).Persist();

            var saved = LoadFramingTypesFromLibraryModel.GetPersisted();

            Assert.Equal((Folder("Company"), true), (Assert.Single(saved.CustomPaths).Item, saved.CustomPaths[0].IsSelected));
            Assert.True(saved.OverwriteParameters);
        }
        finally
        {
            // Only the setting is cleared here; the folder itself is deleted by Dispose.
            ConfigAppDomain.SetValue("ApplicationData_ProductH40", null);
        }
    }

    [Fact]
    public void ACompanyCatalogBindsTheParametersOfItsCategoryFilesToThatCategory()
    {
        var catalog = Folder("Company");
        // A tab-separated shared parameter file with one group, Framing, and one text parameter,
        // Supplier, under a new GUID.
        var parameters = "*META\tVERSION\tMINVERSION\nMETA\t2\t1\n*GROUP\tID\tNAME\nGROUP\t1\tFraming\n"
            + "*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\nPARAM\t" + Guid.NewGuid() + "\tSupplier\tTEXT\t\t1\n";
        // The framing file sits in a subfolder of the catalog and is still bound, so subfolders
        // are searched; the file named after no category binds nothing, and the application's own
        // shared parameters file name is back at "mine.txt" afterwards.
        File.WriteAllText(Path.Combine(Folder(Path.Combine("Company", "Sub")), "OST_StructuralFraming.txt"), parameters);
        File.WriteAllText(Path.Combine(catalog, "OST_NoSuchCategory.txt"), parameters.Replace("Supplier", "Other"));
        _model.Document.Application.SharedParametersFilename = "mine.txt";

        FramingSharedParameterStartupCreator.CreateSharedParametersFromOstFiles(_model.Document, catalog);

        Assert.True(_model.Document.ParameterBindings.Contains(new ExternalDefinition("Supplier", Guid.NewGuid())));
        Assert.False(_model.Document.ParameterBindings.Contains(new ExternalDefinition("Other", Guid.NewGuid())));
        Assert.Equal("mine.txt", _model.Document.Application.SharedParametersFilename);
    }
}
