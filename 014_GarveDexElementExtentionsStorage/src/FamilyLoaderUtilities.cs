using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.ElementExtentions.FamilyLoaderOptions;
using GarveDex.Revit.Extentions.Utilities;

namespace GarveDex.ElementExtentions
{
    /// <summary>
    /// How loading a family file ended: its family came into the document, it was there already, or it failed.
    /// </summary>
    public enum LoadFamilyResult
    {
        Success,
        Failed,
        FamilyTypeLoaded
    }

    /// <summary>
    /// Loads family files (.rfa) of the libraries into a document, inside the caller's transaction.
    /// </summary>
    public static partial class FamilyLoaderUtilities
    {
        /// <summary>
        /// Loads the family of the file, keeping the parameter values of a family that the document holds already;
        /// returns the family (the one the document held where the load brought nothing new) or null.
        /// </summary>
        public static Family LoadFamilyDoNotOverwriteParameters(Document doc, string fileName, bool showError, ref LoadFamilyResult result, string caption = "")
        {
            try
            {
                if (doc.LoadFamily(fileName, new FamilyLoadOptionsDoNotOvewrite(), out var family))
                {
                    result = LoadFamilyResult.FamilyTypeLoaded;
                    return family;
                }
                result = LoadFamilyResult.Success;
                var name = Path.GetFileNameWithoutExtension(fileName);
                return new FilteredElementCollector(doc).OfClass(typeof(Family)).Cast<Family>().FirstOrDefault(f => f.Name == name);
            }
            catch (Exception e)
            {
                result = LoadFamilyResult.Failed;
                if (showError)
                {
                    TaskDialog.Show(caption, e.Message);
                }
                return null;
            }
        }

        public static FamilySymbol LoadFamilySymbolOverwriteParameters(Document doc, string fileName, string typeName)
        {
            doc.LoadFamilySymbol(fileName, typeName, new FamilyLoadOptionsOverwrite(), out var symbol);
            return symbol;
        }

        public static FamilySymbol LoadFamilySymbolDoNotOverwriteParameters(Document doc, string fileName, string typeName)
        {
            doc.LoadFamilySymbol(fileName, typeName, new FamilyLoadOptionsDoNotOvewrite(), out var symbol);
            return symbol;
        }

        /// <summary>
        /// Loads every family file of the folder (and of its subfolders with AllDirectories); a file that fails is
        /// skipped. A folder without family files shows the empty library message where asked.
        /// </summary>
        public static void LoadAllRfaFromLibrary(Document doc, string directory, bool showProgress, string emptyLibraryMessage, string caption,
            bool showEmptyLibraryMessage, SearchOption searchOption, bool overwriteParameters)
        {
            var files = Directory.Exists(directory) ? Directory.GetFiles(directory, "*.rfa", searchOption) : new string[0];
            if (!files.Any())
            {
                if (showEmptyLibraryMessage)
                {
                    TaskDialog.Show(caption, emptyLibraryMessage);
                }
                return;
            }

            var options = overwriteParameters ? new FamilyLoadOptionsOverwrite() : new FamilyLoadOptionsDoNotOvewrite();
            if (showProgress)
            {
                ProgressUtilities.ShowProgressWithInit(caption, files.Length, false, false);
            }
            try
            {
                foreach (var file in files)
                {
                    try
                    {
                        doc.LoadFamily(file, options, out _);
                    }
                    catch
                    {
                        // the next file
                    }
                    if (showProgress)
                    {
                        ProgressUtilities.IncrementProgressCounter();
                    }
                }
            }
            finally
            {
                if (showProgress)
                {
                    ProgressUtilities.Hide();
                }
            }
        }
    }
}
