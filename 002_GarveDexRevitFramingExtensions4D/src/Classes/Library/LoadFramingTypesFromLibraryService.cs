/*
 * Lets the user pick which library catalogs to load into the active Revit document, then loads
 * them. LoadFamiliesFromLibrary finds the library folder, builds the selection model through
 * GetLoadFamiliesViewModel, wires the dialog commands and shows the dialog modally. After
 * confirmation it saves the custom paths. It then either points Revit's own load-family window at
 * the main families folder, or loads every selected standard and custom catalog, each in its own
 * use of the shared transaction. The static helpers supply the library root and the main folder
 * name, and the folder name also decides which catalogs start selected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarveDex.CollectionExtensions;
using GarveDex.CommonControls.UI.HtmlRichTextBoxWindow;
using GarveDex.Common.UI;
using GarveDex.ElementExtentions;
using OpenLoadFamilyRevitWindow = GarveDex.CommonControls.LoadFamilies.OpenLoadFamilyRevitWindow;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.StartUp;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library
{
    public class LoadFramingTypesFromLibraryService
    {
        /// <summary>
        /// A single Transaction object is reused for every catalog, and it is started, committed or
        /// rolled back once per item.
        /// </summary>
        private readonly Transaction _transaction;
        private readonly UIApplication _uiApp;

        /// <summary>
        /// These folder display names are compared against catalog directory names to choose the
        /// default selections.
        /// </summary>
        public static string MainFamilies = "Main Families";
        public static string NewWoodSystemMainFamilies = "New Main Families 2020-2021";

        public static string GravityPointAndGridFamilies = "Optional-Gravity Center";
        public static string GravityPointAndGridFamiliesRoof = "Special Families";

        /// <summary>
        /// The new wood folder is used only when both the 2020 library system check and the wood
        /// floor check hold. Every other combination returns Main Families.
        /// </summary>
        public static string GetMainFamiliesFolderName()
        {
            if (GLOBAL_STATE.IsNew2020LibrarySystem() &&
                GLOBAL_STATE.IsWoodFloor())
            {
                return NewWoodSystemMainFamilies;
            }

            return MainFamilies;
        }

        public LoadFramingTypesFromLibraryService(UIApplication uiApp, Transaction transaction)
        {
            _uiApp = uiApp;
            _transaction = transaction;
        }

        public Result LoadFamiliesFromLibrary(System.Windows.Visibility buttonNotesVisibility = System.Windows.Visibility.Visible)
        {
            // The caller's transaction is handed to TransactionUtilities.Commit before anything
            // else, because the same object is started again for each catalog below.
            TransactionUtilities.Commit(_transaction);
            Document doc = _uiApp.ActiveUIDocument.Document;
            // This localized message carries the configuration prefix and is passed to each
            // library load call.
            string alreadyLoaded = string.Format(Localization.GetString("msgNoFamiliesInLibrary"), GLOBAL_PARAMETERS.CONF_PREFIX);
            string pathToFamilyLibraryDatabase = GetPathToFamilyLibraryDatabase();

            if (Directory.Exists(pathToFamilyLibraryDatabase))
            {
                // Refreshes the global beam cache for the active document before the dialog opens.
                GLOBAL_SETTINGS.GlobalBeamsCache = Classes.DataClasses.DefaultConfig.Util.DefaultSettingsUtilities.InitMaterialClassTypes(_uiApp.ActiveUIDocument.Document, true);
                // When true, catalogs are listed two folder levels deep instead of one.
                bool searchForSubSubDirectories = ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation();
                var model = GetLoadFamiliesViewModel(pathToFamilyLibraryDatabase, searchForSubSubDirectories);
                // The load-additional command sets this so the code after ShowDialog can tell
                // which button closed the dialog. Both buttons set DialogResult to true.
                var loadAdditionalTypesClicked = false;
                var view = new View.MultiSelectWindow();

                //set dependencies
                model.ButtonNotesVisibility = buttonNotesVisibility;
                model.OkCommand = new RelayCommand(x =>
                {
                    view.DialogResult = true;
                    view.Close();
                });

                // The dialog closes only when a beam is present. Otherwise the click does nothing
                // and the dialog stays open.
                model.LoadAdditionalTypesCommand = new RelayCommand(x =>
                {
                    if (GLOBAL_SETTINGS.IsAnyBeamPresent())
                    {
                        view.DialogResult = true;
                        view.Close();

                        loadAdditionalTypesClicked = true;
                    }
                });

                // The CLT and OAK sub-products show localized notes text in a rich text window.
                // Any other value shows the model's image in an image window. Both help windows
                // are modeless.
                if (ConfigAppDomain.GetValue("ApplicationData_SubProductH40", "") == "CLT")
                {
                    model.NewFamiliesHelpCommand = new RelayCommand(x =>
                    {
                        model.Image = Localization.GetString("CltLoadFamiliesNotes");
                        var window = new RichTextBoxWindow();
                        window.DataContext = model;
                        window.Show();
                    });
                }
                else if (ConfigAppDomain.GetValue("ApplicationData_SubProductH40", "") == "OAK")
                {
                    model.NewFamiliesHelpCommand = new RelayCommand(x =>
                    {
                        model.Image = Localization.GetString("OAKLoadFamiliesNotes");
                        var window = new RichTextBoxWindow();
                        window.DataContext = model;
                        window.Show();
                    });
                }
                else
                {
                    model.NewFamiliesHelpCommand = new RelayCommand(x =>
                    {
                        var window = new View.ImageWindow();
                        window.DataContext = model;
                        window.Show();
                    });
                }

                view.DataContext = model;
                view.Width = 400;
                view.Height = 550;
                view.Title = Localization.GetString("globalCaptionSelectCatalogForLoading");

                // The load-additional button is hidden for every tool except the steel tool.
                if (!GLOBAL_STATE.IsSteelTool())
                {
                    view.buttonLoadAdditionalTypes.Visibility = System.Windows.Visibility.Collapsed;
                }

                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(view, "LoadFamilyTypesWindowSettings.xml", true, true);

                // ShowDialog returns false when the user cancels or closes the window, and that
                // case falls through to Result.Failed.
                if (view.ShowDialog().Value)
                {
                    // Settings are saved on either confirming button, before anything is loaded.
                    new LoadFramingTypesFromLibraryModel(model.CustomItems.Items.ToList(), model.OverwriteParameters).Persist();

                    if (loadAdditionalTypesClicked)
                    {
                        // This branch loads nothing itself. It stores library root/main
                        // folder/Library as the component's library path entry and opens Revit's
                        // load-family window.
                        var defaultPath = new CustomLoadFamilyDefaultPath(_uiApp.Application);
                        defaultPath.SetAsFirst(Path.Combine(pathToFamilyLibraryDatabase, GetMainFamiliesFolderName(), "Library"));

                        new OpenLoadFamilyRevitWindow(_uiApp).Open();

                        return Result.Succeeded;
                    }

                    // Standard catalogs load only their top folder, and schedules are copied after
                    // the commit. Any failure rolls back a still-open transaction and moves on to
                    // the next catalog.
                    foreach (var item in model.Items.Items.Where(x => x.IsSelected))
                        try
                        {
                            _transaction.Start();

                            FamilyLoaderUtilities.LoadAllRfaFromLibrary(doc, item.Item, true, alreadyLoaded, ConfigAppDomain.GetComponentDisplayName(), true, SearchOption.TopDirectoryOnly, model.OverwriteParameters);

                            _transaction.Commit();

                            DuplicateViewUtils.DuplicateSchedulesFromLibrary(_uiApp.ActiveUIDocument, item.Item, SearchOption.TopDirectoryOnly);
                        }
                        catch
                        {
                            // ignored
                            if (_transaction.GetStatus() == TransactionStatus.Started)
                                _transaction.RollBack();
                        }

                    // Custom catalogs are searched recursively, and shared parameters are created
                    // from their files inside the same transaction.
                    foreach (var item in model.CustomItems.Items.Where(x => x.IsSelected))
                    {
                        try
                        {
                            _transaction.Start();

                            FamilyLoaderUtilities.LoadAllRfaFromLibrary(doc, item.Item, true, alreadyLoaded, ConfigAppDomain.GetComponentDisplayName(), true,
                                      SearchOption.AllDirectories, model.OverwriteParameters);
                            
                            FramingSharedParameterStartupCreator.CreateSharedParametersFromOstFiles(doc, item.Item);

                            _transaction.Commit();
                        }
                        catch
                        {
                            // ignored
                            if (_transaction.GetStatus() == TransactionStatus.Started)
                                _transaction.RollBack();
                        }
                        // Schedule duplication sits outside the try, so it runs even for a catalog
                        // whose load was rolled back.
                        DuplicateViewUtils.DuplicateSchedulesFromLibrary(_uiApp.ActiveUIDocument, item.Item, SearchOption.AllDirectories);
                    }

                    return Result.Succeeded;
                }
            }

            return Result.Failed;
        }

        /// <summary>
        /// Builds the dialog model from the library folders plus the saved custom paths and
        /// overwrite flag.
        /// </summary>
        public static MultiSelcectModelWithImage<string> GetLoadFamiliesViewModel(string pathToFamilyLibraryDatabase, bool searchForSubSubDirectories = false)
        {
            #region New view model setup
            var model = new MultiSelcectModelWithImage<string>()
            {
                Items = new MultiSelectItemsWithColumnCaptions<string>
                {
                    DisplayColumnCaption = Localization.GetString("globalCaptionCatalogName"),
                    SelectColumnCaption = Localization.GetString("globalCaptionLoad")
                }
            };

            if (Directory.Exists(pathToFamilyLibraryDatabase))
            {
                // Each catalog becomes an item whose display name is its folder name and whose
                // value is its full path. With sub-sub-directories, the parent folder name becomes
                // the group, so Library/Steel/Beams gives item Beams in group Steel.
                var subDirs = Directory.GetDirectories(pathToFamilyLibraryDatabase);
                if (searchForSubSubDirectories)
                {
                    var subSubDirsWithGroupName = new List<Tuple<string, string>>();

                    foreach (var parentDir in subDirs)
                    {
                        var groupName = Path.GetFileName(parentDir);
                        var subSubDirs = Directory.GetDirectories(parentDir);

                        subSubDirsWithGroupName.AddRange(subSubDirs.Select(x => Tuple.Create(x, groupName)));
                    }

                    subSubDirsWithGroupName.ForEachExt(subDir =>
                    {
                        model.Items.Items.Add(new MultiSelectItemModel<string>(false,
                            Path.GetFileName(subDir.Item1),
                            subDir.Item1, 
                            subDir.Item2));
                    });
                }
                else
                {
                    subDirs.ForEachExt(subDir =>
                    {
                        model.Items.Items.Add(new MultiSelectItemModel<string>(false, Path.GetFileName(subDir), subDir));
                    });
                }

                //default selected directories
                model.Items.Items.Where(x => x.DisplayName == GetMainFamiliesFolderName()).ForEachExt(x => x.IsSelected = true);
            }
             
            // Saved custom paths replace the default list only when present. The overwrite flag is
            // restored whenever a model was read.
            var lastLibraryPaths = LoadFramingTypesFromLibraryModel.GetPersisted();
            if (lastLibraryPaths != null)
            {
                if (lastLibraryPaths.CustomPaths != null)
                {
                    model.CustomItems.Items = new GarveDex.Wpf.Extensions.ObservableCollections.ObservableCollectionEx<MultiSelectItemWithBrowseCommandModel>(lastLibraryPaths.CustomPaths);
                }
                model.OverwriteParameters = lastLibraryPaths.OverwriteParameters;
            }

            // An empty custom list gets one blank row, so the grid always offers a row to browse
            // from.
            if (!model.CustomItems.Items.Any())
            {
                model.CustomItems.Items.Add(new MultiSelectItemWithBrowseCommandModel
                {
                    Item = "",
                    DisplayName = "",
                    DisplayColumnCaption = Localization.GetString("globalCaptionCompanyCatalogName"),
                    SelectColumnCaption = Localization.GetString("buttonBrowse")
                });
            }

            // This is null when the provider's image check fails.
            model.Image = new LoadFamiliesImageProvider().Provide();
            #endregion

            return model;
        }

        public static string GetPathToFamilyLibraryDatabase()
        {
            var name = ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial();
            // For example, a component path of root gives root/Library.
            var pathImperial = Path.Combine(name, "Library");

            return pathImperial;
        }
    }
}
