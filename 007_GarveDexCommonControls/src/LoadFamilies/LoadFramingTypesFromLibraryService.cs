/*
 * Shows a dialog listing family catalogs from a web endpoint, from the first-level folders of a
 * local library and from user-chosen company folders, then downloads and loads the chosen .rfa
 * files into the active Revit document. LoadFamiliesFromLibrary drives the flow: it commits any
 * open transaction, finds or creates the library folder, builds the view model with
 * GetLoadFamiliesViewModel, and after OK saves the custom rows and loads each selected catalog.
 * Web catalogs go through UploadFromWeb, which can first fetch a file list with GetWebResponseList
 * and download it with DownloadRfaFiles into a subfolder named after the catalog. All loading
 * reuses the one transaction passed to the constructor, which is started and committed once per
 * catalog. The two optional setters only take effect if they are called before
 * LoadFamiliesFromLibrary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Ac.Mui;
using GarveDex.CommonControls.UI.Progress;
using GarveDex.Common.UI;
using GarveDex.ElementExtentions;
using GarveDex.GlobalConstants;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace GarveDex.CommonControls.LoadFamilies
{
    
    public class LoadFramingTypesFromLibraryService
    {
        /// <summary>
        /// Base endpoint: the catalog list is queried with version and units, and one catalog's
        /// file list with "/" plus its bucket id.
        /// </summary>
        private readonly string _familiesUrl;
        /// <summary>
        /// One transaction is shared by every load step and is started and then committed or rolled
        /// back once per catalog, so it must not be left started between steps.
        /// </summary>
        private readonly Transaction _transaction;
        private readonly UIApplication _uiApp;
        /// <summary>
        /// Optional window icon; a null URI or one that fails to load leaves the default icon.
        /// </summary>
        private readonly Uri _icon;
        /// <summary>
        /// User-set library root; when null or empty, GetPathToFamiyLibraryDatabase falls back to a
        /// folder for each version and unit system.
        /// </summary>
        private string _pathToFamiyLibraryDatabase;
        public const string ReinforcementToolsFolderName = "Reinforcement & Structural Families";
        /// <summary>
        /// When set, display names lose the year and unit prefix, and catalog folder names are
        /// rebuilt from Item rather than from DisplayName.
        /// </summary>
        private bool _removeYearAndMetricSystemFromDisplayNameStart;
        /// <summary>
        /// Created on the first download and reused for every later catalog.
        /// </summary>
        private IProgressReportService _progressDialogService;

        public LoadFramingTypesFromLibraryService(UIApplication uiApp, Transaction transaction, string familiesUrl, Uri iconUrl)
        {
            _uiApp = uiApp;
            _transaction = transaction;
            _familiesUrl = familiesUrl;
            _icon = iconUrl;
        }

        /// <summary>
        /// Removes year and metric system from the beginning of the display name.
        /// Should be called first since removes the YYYY_M_ prefix from the rfa and the users cannot add the files themeselves any more
        /// </summary>
        // ReSharper disable once UnusedMember.Global
        public void RemoveYearAndMetricSystemFromDisplayNameStart()
        {
            _removeYearAndMetricSystemFromDisplayNameStart = true;
        }

        /// <summary>
        /// Removes the year and metric system (matches YYYY_M_ or YYYY_I_) from the beginning of the string.
        /// </summary>
        private string RemoveYearAndMetricSystemFromDisplayNameStartString(string displayName)
        {
            // Example: "1234_M_Steel Beams" becomes "Steel Beams" and "1234_I_Joists" becomes
            // "Joists"; "12_M_Beams", or a prefix found mid-string, is left unchanged because of
            // the four digits and the ^ anchor.
            return Regex.Replace(displayName, @"^\d{4}_[MI]_", "");
        }

        /// <summary>
        /// Sets path to family library database defined by user. ex. Z:\RFA Library/v.1.0/
        /// </summary>
        // ReSharper disable once UnusedMember.Global
        public void SetPathToFamilyLibraryDatabase(string pathToFamiyLibraryDatabase)
        {
            _pathToFamiyLibraryDatabase = pathToFamiyLibraryDatabase;
        }
        public Result LoadFamiliesFromLibrary(bool helperTooltipVisibility = true)
        {
            // A transaction left started would make the later _transaction.Start calls fail, so it
            // is closed first.
            CommitTransactionIfNeeded();
            var doc = _uiApp.ActiveUIDocument.Document;

            var emptyLibraryMessage = string.Format(Localization.GetString("msgNoFamiliesInLibrary"), GenericConstants.WebPathToFamilyLibrary);
            var pathToFamiyLibraryDatabase = GetPathToFamiyLibraryDatabase();
            // The folder is created before anything is listed, so a first run with no library
            // still shows the web catalogs.
            if (!Directory.Exists(pathToFamiyLibraryDatabase))
            {
                Directory.CreateDirectory(pathToFamiyLibraryDatabase);
            }

            if (Directory.Exists(pathToFamiyLibraryDatabase))
            {
                var model = GetLoadFamiliesViewModel(pathToFamiyLibraryDatabase);
                var browseForOtherPath = false;

                var view = new LoadFamiliesWindow();

                // Only OK sets DialogResult to true; any other way of closing leaves ShowDialog
                // returning false, and the method then returns Cancelled.
                model.OkCommand = new RelayCommand(x =>
                {
                    view.DialogResult = true;
                    view.Close();
                });

                if (!helperTooltipVisibility)
                {
                    //need Helper window feature to be turned off
                    var style = view.FindResource("MainWindowStyle");
                    view.Style = style as System.Windows.Style;
                }

                view.DataContext = model;
                view.Width = 400;
                view.Height = 550;
                view.MinWidth = 400;
                view.MinHeight = 500;
                view.Title = Localization.GetString("globalCaptionLoadFamilies");
                try
                {
                    // A failure while loading the icon is ignored and the window opens without it.
                    if (_icon != null)
                    {
                        view.Icon = new BitmapImage(_icon);
                    }
                }
                catch (Exception)
                {
                }
                view.BindWindowSettingsToFile("LoadFamilyTypesWindowSettings.xml", true, true);

                if (view.ShowDialog().Value)
                {
                    // Custom folder rows and the overwrite flag are saved before any loading, so
                    // they are kept even if a later load fails.
                    new LoadFramingTypesFromLibraryModel(model.CustomItems.Items, model.OverwriteParameters).Persist();

                    if (browseForOtherPath)
                    {
                        var pathlisthandler = new CustomLoadFamilyDefaultPath(_uiApp.Application);
                        pathlisthandler.SetAsFirst(Path.Combine(pathToFamiyLibraryDatabase, @"", "Library"));

                        var loadHandler = new OpenLoadFamilyRevitWindow(_uiApp);
                        loadHandler.Open();
                        return Result.Succeeded;
                    }

                    // Each web or local catalog row with either flag set goes to UploadFromWeb,
                    // which runs its own transaction; rows with neither flag are skipped.
                    foreach (var catalogToLoad in model.Items.Items.Where(x=>x.IsSelectedWebLoad || x.IsSelectedLoad))
                    {
                        UploadFromWeb(doc, emptyLibraryMessage, pathToFamiyLibraryDatabase, model, catalogToLoad);
                    }

                    foreach (var catalogToLoad in model.CustomItems.Items.Where(X=>X.IsSelectedLoad))
                    {
                        try
                        {
                            _transaction.Start();
                            // Company folders are searched recursively (AllDirectories), while web
                            // and local catalogs take only the top level of the catalog folder.
                            FamilyLoaderUtilities.LoadAllRfaFromLibrary(doc, catalogToLoad.Item, true,
                                emptyLibraryMessage, ConfigAppDomain.GetComponentDisplayName(),true, SearchOption.AllDirectories, model.OverwriteParameters, true, false, true);
                            _transaction.Commit();
                        }
                        catch
                        {
                            // A failure rolls back only this folder, and the loop moves on to the
                            // next one.
                            if (_transaction.GetStatus() == TransactionStatus.Started)
                            {
                                _transaction.RollBack();
                            }
                        }
                    }
                    // Succeeded is returned after OK even if some catalogs failed to load.
                    return Result.Succeeded;
                }
            }
            return Result.Cancelled;
        }

        //GetAllParameters needs an opened Transaction
        public void UploadFromWeb(Document doc, string emptyLibraryMessage, string pathToFamiyLibraryDatabase,
            MultiSelcectModelWithImage<string> model, MultiSelectItemModel<string> catalogToLoad)
        {
            try
            {
                // Without the prefix option the display name equals the folder name. With it the
                // display name is stripped, so the folder name is taken from the last segment of
                // Item, which holds the raw name for web rows and the full path for local-only
                // rows.
                var catalogToLoadDisplayName = catalogToLoad.DisplayName;
                if (_removeYearAndMetricSystemFromDisplayNameStart)
                {
                    catalogToLoadDisplayName = Path.GetFileName(catalogToLoad.Item);
                }
                // A catalog name that would resolve outside the library root, for example one
                // containing "..", is skipped and nothing is loaded.
                if (!IsPathInsideFolder(pathToFamiyLibraryDatabase, pathToFamiyLibraryDatabase + "/" + catalogToLoadDisplayName))
                {
                    return;
                }
                // Web-selected catalogs are downloaded first; load-selected ones use only the
                // files already in the folder.
                if (catalogToLoad.IsSelectedWebLoad)
                {
                    //Download new RFA files and put in library or Use exisiting
                    DownloadRfaFiles(pathToFamiyLibraryDatabase + "/" + catalogToLoadDisplayName,
                        GetWebResponseList(_familiesUrl + "/" + catalogToLoad.BucketId));
                }

                // Started only after the download; DownloadRfaFiles catches its own exceptions, so
                // loading goes ahead with whatever files the folder holds.
                _transaction.Start();
                FamilyLoaderUtilities.LoadAllRfaFromLibrary(doc,
                    pathToFamiyLibraryDatabase + "/" + catalogToLoadDisplayName, true,
                    emptyLibraryMessage, ConfigAppDomain.GetComponentDisplayName(),true, SearchOption.TopDirectoryOnly, model.OverwriteParameters, true, false, false);
                _transaction.Commit();
            }
            catch
            {
                // Rollback runs only if the failure came after Start; an error before Start leaves
                // the transaction untouched.
                if (_transaction.GetStatus() == TransactionStatus.Started)
                {
                    _transaction.RollBack();
                }
            }
        }

        /// <summary>
        /// Only commit the transaction unless it is needed.
        ///in order to close family transactions. Some transactions throws an error if not closed by Commit
        /// </summary>
        public void CommitTransactionIfNeeded()
        {
            try
            {
                // A null transaction, or one that was not started, is left alone, so a second call
                // has no effect.
                if (_transaction != null && _transaction.GetStatus()== TransactionStatus.Started)
                {
                    _transaction.Commit();
                    var options = _transaction.GetFailureHandlingOptions();
                }
            }
            catch (Exception)
            {
                // If Commit throws, the transaction is rolled back so it is not left started.
                _transaction.RollBack();
            }
        }

        /// <summary>
        /// Builds the dialog rows in three passes: web catalogs, then local folders the web list
        /// did not name, then saved company folders. Each row's enabled checkboxes are set from
        /// where the catalog already exists.
        /// </summary>
        public MultiSelcectModelWithImage<string> GetLoadFamiliesViewModel(string pathToFamiyLibraryDatabase)
        {
            var loadFamiliesModel = new MultiSelcectModelWithImage<string>()
            {
                Items = new MultiSelectItemsWithColumnCaptions<string>()
                {
                    DisplayColumnCaption = Localization.GetString("globalCaptionCatalogName"),
                    SelectWebColumnCaption = Localization.GetString("globalCaptionLoadFromWeb"),
                    SelectColumnCaption = Localization.GetString("globalCaptionLoadFromPc")
                }
            };
            // The query passes the Revit version number and the lowercased name of the display
            // unit system; if the request fails the list is empty and only local folders appear.
            var apiJsonList = GetWebResponseList($"{_familiesUrl}?version={_uiApp.Application.VersionNumber}&units={_uiApp.ActiveUIDocument.Document.DisplayUnitSystem.ToString().ToLower()}");
            var localFolders = new string[]{};
            if (Directory.Exists(pathToFamiyLibraryDatabase))
            {
                //get all first level folders
                localFolders = Directory.GetDirectories(pathToFamiyLibraryDatabase);
            }
            // Entries with a missing or blank "name" are skipped; "_id" becomes the row's bucket
            // id, which is later used to fetch that catalog's file list.
            foreach (var webJsonToken in apiJsonList.Where(x => !string.IsNullOrWhiteSpace((string)x["name"])))
            {
                //Create a list of available catalogs online
                var name = (string)webJsonToken["name"];
                var bucketId = (string)webJsonToken["_id"];
                // A web catalog that already has a local folder of the same name gets both
                // checkboxes enabled; otherwise "load from PC" is read-only (second argument true)
                // because no local files exist yet.
                if (localFolders.Any(w => Path.GetFileName(w) == name))
                {
                    var displayName = name;
                    if (_removeYearAndMetricSystemFromDisplayNameStart)
                    {
                        displayName = RemoveYearAndMetricSystemFromDisplayNameStartString(displayName);
                    }
                    loadFamiliesModel.Items.Items.Add(new MultiSelectItemModel<string>(false,false, false, false, displayName, name, bucketId));
                }
                else
                {
                    var displayName = name;
                    if (_removeYearAndMetricSystemFromDisplayNameStart)
                    {
                        displayName = RemoveYearAndMetricSystemFromDisplayNameStartString(displayName);
                    }
                    loadFamiliesModel.Items.Items.Add(new MultiSelectItemModel<string>(false, true, false, false, displayName, name, bucketId));
                }
            }
            // Local-only folders get the full path as Item and have "load from web" read-only
            // (fourth argument true); they have no bucket id.
            foreach (var path in localFolders)
            {   //Add the local folders not from the API
                var displayName = Path.GetFileName(path);
                if (_removeYearAndMetricSystemFromDisplayNameStart)
                {
                    displayName = RemoveYearAndMetricSystemFromDisplayNameStartString(displayName);
                }
                // Matching is by display name, so a folder already listed from the web is not
                // added twice. With prefix stripping, "1234_M_Beams" and "5678_M_Beams" both show
                // as "Beams", and only the first of them gets a row.
                if (!loadFamiliesModel.Items.Items.Any(a => a.DisplayName == displayName))
                {
                    loadFamiliesModel.Items.Items.Add(new MultiSelectItemModel<string>(false, false, false, true, displayName, path));
                }
            }
            // When a saved record exists, its company folders and overwrite flag replace the
            // defaults; a null CustomPaths keeps the default empty list.
            var persisted = LoadFramingTypesFromLibraryModel.GetPersisted();
            if (persisted != null)
            {
                if (persisted.CustomPaths != null)
                {
                    loadFamiliesModel.CustomItems.Items = persisted.CustomPaths;
                }
                loadFamiliesModel.OverwriteParameters = persisted.OverwriteParameters;
            }
            // With no rows, or only rows with an empty path, the blank rows are dropped and a
            // single blank row with a Browse caption is added, so the company list is never empty.
            if (!loadFamiliesModel.CustomItems.Items.Any() || !loadFamiliesModel.CustomItems.Items.Any(i=> !string.IsNullOrEmpty(i.Item)))
            {   // path does not exist or are not set
                loadFamiliesModel.CustomItems.Items.RemoveAll(i => string.IsNullOrEmpty(i.Item));
                loadFamiliesModel.CustomItems.DisplayColumnCaption = Localization.GetString("globalCaptionCompanyCatalogNameEmpty");
                loadFamiliesModel.CustomItems.Items.Add(new MultiSelectItemWithBrowseCommandModel()
                    {
                        Item = "",
                        DisplayName = "",
                        DisplayColumnCaption = Localization.GetString("globalCaptionCompanyCatalogNameEmpty"),
                        SelectColumnCaption = Localization.GetString("buttonBrowse")
                    }
                );
            }
            else
            {
                // Every row takes the non-empty caption, which overrides the default each row sets
                // for itself.
                loadFamiliesModel.CustomItems.DisplayColumnCaption = Localization.GetString("globalCaptionCompanyCatalogName");
                foreach (var item in loadFamiliesModel.CustomItems.Items)
                {
                    item.DisplayColumnCaption = loadFamiliesModel.CustomItems.DisplayColumnCaption;
                }
            }
            return loadFamiliesModel;
        }

        public string GetPathToFamiyLibraryDatabase()
        {
            if(!string.IsNullOrEmpty(_pathToFamiyLibraryDatabase))
            {
                return _pathToFamiyLibraryDatabase;
            }
            // Default location: the application data tool folder, then the Revit version number,
            // then the enum name of the display unit system, which is not lowercased here, unlike
            // in the web query.
            return Path.Combine(
                ApplicationData
                    .GetApplicationDataAndToolFolder(),
                _uiApp.ActiveUIDocument.Document.Application.VersionNumber, _uiApp.ActiveUIDocument.Document.DisplayUnitSystem.ToString()
                );
        }

        /// <summary>
        /// Gets the web response list.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns></returns>
        private List<JToken> GetWebResponseList(string url)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                // Responses are accepted gzip-compressed and decompressed on reading.
                request.AutomaticDecompression = DecompressionMethods.GZip;
                string responseContent;
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var stream = response.GetResponseStream())
                using (var sr = new StreamReader(stream))
                {
                    responseContent = sr.ReadToEnd();
                }
                // The body must be a JSON array; a JSON object, invalid JSON or any network error
                // returns an empty list instead of throwing.
                var tokenList = JArray.Parse(responseContent);
                return tokenList.ToList();
            }
            catch
            {
            }
            return new List<JToken>();
        }

        /// <summary>
        /// Downloads the RFA files.
        /// </summary>
        /// <param name="list">The API list.</param>
        private void DownloadRfaFiles(string folderPath, List<JToken> list)
        {
            // Any exception, including one from a single file, ends the whole download without
            // rethrowing; the caller then loads whatever files are present.
            try
            {
                if(_progressDialogService==null)
                {
                    _progressDialogService = new ProgressDialogService();
                }
                _progressDialogService.Show(Localization.GetString("downloadingFamiliesFilesFromWeb"), true);
                // The total is the file count plus one. Because j starts at 1 and is incremented
                // before use, with 3 files the comment reads 2/4 for the first file and 4/4 for
                // the last.
                _progressDialogService.ProgressInit(list.Count + 1);
                _progressDialogService.ShowCancelButton();

                //create folder if not exists for library path if it does not exist also save file if it is differnet then existing.
                string baseManufacturerPath = folderPath ?? "";
                if (!Directory.Exists(baseManufacturerPath))
                {
                    Directory.CreateDirectory(baseManufacturerPath);
                }
                using (var webClient = new WebClient())
                {
                    var j = 1;
                    foreach (var result in list)
                    {
                        // Cancelling is checked before each file; files already downloaded stay in
                        // the folder.
                        if (_progressDialogService.WasTerminatedByUser())
                        {
                            return;
                        }

                        // Each entry must supply "name" and "url"; the name becomes the file name
                        // inside the catalog folder.
                        var resultJObject = JsonConvert.DeserializeObject(result.ToString());

                        var name = (string)((dynamic)resultJObject).name;
                        var url = (string)((dynamic)resultJObject).url;
                        _progressDialogService.SetComment($"{++j}/{list.Count+1}  {name}");
                        var targetPath = folderPath + "/" + name;
                        // A name that resolves outside the catalog folder is not downloaded but
                        // still counts as a progress step; a file that already exists is
                        // overwritten.
                        if (IsPathInsideFolder(baseManufacturerPath, targetPath))
                        {
                            webClient.DownloadFile(url, targetPath);
                        }
                        _progressDialogService.ProgressNext();
                    }
                }
                _progressDialogService.Hide();
            }
            catch
            {
            }
        }

        private static bool IsPathInsideFolder(string baseFolder, string path)
        {
            // The base becomes a full path ending in exactly one separator, so "C:\Lib" does not
            // match "C:\Library\a.rfa"; an empty base means the current directory. Example: the
            // path "C:\Lib/../x.rfa" resolves to "C:\x.rfa", which does not start with "C:\Lib\"
            // and is rejected. The comparison ignores case.
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
    }
}
