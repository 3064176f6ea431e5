/*
 * Finds family files in the library folders and loads missing family types into a Revit document.
 * Construction reads the library settings once, keeps the resulting model for its
 * overwrite-parameters flag and hands the standard and custom folders to the base class through
 * Init; FindFamily later maps a family name to a file. The single-item Load overloads reduce their
 * argument to a family name. The log-list overload groups family and type names and loads each
 * type through Load(string, string) under a progress display, then reports a count. Each load
 * swallows exceptions and returns false.
 */
using Ac.Mui;
using GarveDex.ElementExtentions;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CommonTypeInfoBase = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.CommonTypeInfoBase;
using LoadFamilyResult = GarveDex.ElementExtentions.LoadFamilyResult;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library
{
    public class LoadMissingTypesFromLibraryService : RfaFilesInDirectories
    {
        #region Fields

        private readonly Document _doc;
        /// <summary>
        /// Settings model read from the library database; the private constructor takes the folder
        /// lists from its Items and CustomItems, and Load(string, string) reads its
        /// OverwriteParameters flag on every call.
        /// </summary>
        private readonly MultiSelcectModel<string> _loadFramingFamiliesModel;

        #endregion

        #region Constructor

        /// <summary>
        /// Chains to the private constructor first, so the library folders are registered before
        /// the document is stored; _doc is only read later by the Load methods.
        /// </summary>
        public LoadMissingTypesFromLibraryService(Document doc) : this()
        {
            _doc = doc;
        }

        private LoadMissingTypesFromLibraryService()
        {
            _loadFramingFamiliesModel = LoadFramingTypesFromLibraryService.GetLoadFamiliesViewModel(
                LoadFramingTypesFromLibraryService.GetPathToFamilyLibraryDatabase(), false);

            // Standard folders come first and custom folders are appended, so the list passed to
            // Init holds both in that order.
            var directories = _loadFramingFamiliesModel.Items.Items.Select(x => x.Item).ToList();
            directories.AddRange(
                _loadFramingFamiliesModel.CustomItems.Items.Select(x => x.Item));

            Init(directories);
        }

        #endregion

        #region Methods

        internal bool Load(CommonTypeInfoBase typeInfo)
        {
            // A null typeInfo yields a null family name, which the string overload turns into
            // false without searching.
            return Load(typeInfo?.TypeFamilyName);
        }

        internal bool Load(OriginalTypeInfoNotFoundInCurrentProject typeInfo)
        {
            return Load(typeInfo?.TypeFamilyName);
        }

        public bool Load(SerializedType typeInfo)
        {
            return Load(typeInfo?.TypeFamilyName);
        }

        /// <summary>
        /// Reads the family and type names of the log items and
        /// loads them
        /// </summary>
        internal void Load(List<AssemblyErrorLogItemFraming> logItems)
        {
            // Get the types grouped by family name
            Dictionary<string, HashSet<string>> valuePairs = new Dictionary<string, HashSet<string>>();
            // Precedence per item is TypeInfo, else TypeInfo2, else TypeInfo3; for the first two,
            // the OriginallyNotFoundInProject names win over their own. A non-null TypeInfo with
            // blank names does not fall back to TypeInfo2.
            foreach (var item in logItems)
            {
                string familyName = string.Empty;
                string typeName = string.Empty;

                if (item.TypeInfo != null)
                {
                    if (item.TypeInfo.OriginallyNotFoundInProject != null)
                    {
                        familyName = item.TypeInfo.OriginallyNotFoundInProject.TypeFamilyName;
                        typeName = item.TypeInfo.OriginallyNotFoundInProject.TypeName;
                    }
                    else
                    {
                        familyName = item.TypeInfo.TypeFamilyName;
                        typeName = item.TypeInfo.TypeName;
                    }
                }
                else if (item.TypeInfo2 != null)
                {
                    if (item.TypeInfo2.OriginallyNotFoundInProject != null)
                    {
                        familyName = item.TypeInfo2.OriginallyNotFoundInProject.TypeFamilyName;
                        typeName = item.TypeInfo2.OriginallyNotFoundInProject.TypeName;
                    }
                    else
                    {
                        familyName = item.TypeInfo2.TypeFamilyName;
                        typeName = item.TypeInfo2.TypeName;
                    }
                }
                else if (item.TypeInfo3 != null)
                {
                    familyName = item.TypeInfo3.TypeFamilyName;
                    typeName = item.TypeInfo3.TypeName;
                }

                // Entries lacking either name are dropped, and the HashSet collapses duplicates:
                // three log items naming family F with types A, A and B give F -> {A, B}, so two
                // load attempts.
                if (!string.IsNullOrWhiteSpace(familyName) && !string.IsNullOrWhiteSpace(typeName))
                {
                    if (!valuePairs.ContainsKey(familyName))
                    {
                        valuePairs[familyName] = new HashSet<string>();
                    }

                    valuePairs[familyName].Add(typeName);
                }
            }

            // With nothing to load, no progress window is opened and no message is shown.
            if (valuePairs.Any())
            {
                // Load the families
                try
                {
                    int loaded = 0;
                    foreach (var familySet in valuePairs)
                    {
                        string familyName = familySet.Key;
                        // The progress window is shown again for each family, with its status set
                        // to that family's name and its comment set to each type in turn.
                        ProgressUtilities.ShowProgress(Ac.Mui.Localization.GetString("labelLoadMissingTypesFromLibraries"), true, false);
                        ProgressUtilities.SetStatus(string.Format(Ac.Mui.Localization.GetString("globalCaptionLoadingItem"), familyName));

                        foreach (var type in familySet.Value)
                        {
                            ProgressUtilities.SetComment(string.Format(Ac.Mui.Localization.GetString("globalCaptionLoadingFamilySymbol"), type), false);

                            if (Load(familyName, type))
                            {
                                loaded++;
                            }
                        }
                    }

                    // Counts the types for which a symbol came back, not the families.
                    MessageBoxUtilities.ShowMessage1(string.Format(Ac.Mui.Localization.GetString("globalCaptionLoadedMissingFamilyTypesCount"),loaded),icon:MessageBoxIcon.Information,onTop:true);
                }
                catch
                {
                    // ignore
                }
                finally
                {
                    // Runs after success or a swallowed exception; an exception skips the count
                    // message but still hides the progress window.
                    ProgressUtilities.Hide(true);
                }
            }
        }

        /// <summary>
        /// Returns true only when the family name is not blank, FindFamily yields a file name and
        /// the chosen loader returns a symbol; any loader exception gives false.
        /// </summary>
        public bool Load(string familyName, string typeName)
        {
            if (!string.IsNullOrWhiteSpace(familyName))
            {
                string fileName = FindFamily(familyName);

                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    try
                    {
                        FamilySymbol symbol = null;

                        if (_loadFramingFamiliesModel.OverwriteParameters)
                        {
                            symbol = FamilyLoaderUtilities.LoadFamilySymbolOverwriteParameters(_doc, fileName, typeName);
                        }
                        else
                        {
                            symbol = FamilyLoaderUtilities.LoadFamilySymbolDoNotOverwriteParameters(_doc, fileName, typeName);
                        }

                        return symbol != null;
                    }
                    catch
                    {
                        // ignore
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Loads the whole family without overwriting parameters, whatever the OverwriteParameters
        /// flag says. loadResult starts as Failed and is set through the ref argument, and only
        /// FamilyTypeLoaded counts as success.
        /// </summary>
        public bool Load(string familyName)
        {
            if (!string.IsNullOrWhiteSpace(familyName))
            {
                string fileName = FindFamily(familyName);

                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    try
                    {
                        LoadFamilyResult loadResult = LoadFamilyResult.Failed;

                        FamilyLoaderUtilities.LoadFamilyDoNotOverwriteParameters(_doc, fileName, false, ref loadResult, string.Empty);

                        return loadResult == LoadFamilyResult.FamilyTypeLoaded;
                    }
                    catch
                    {
                        // ignore
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
