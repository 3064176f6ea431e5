/*
 * Indexes the files returned by FileListProvider across a list of folders, keyed by file name
 * without extension. It then loads whole families, or single types, from the first file found for
 * a name. Init must run before the load methods, because they read the map Init builds.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.ElementExtentions;
using GarveDex.ElementExtentions.FamilyLoaderOptions;
using GarveDex.Utilities.FileUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Library
{   
    public class RfaFilesInDirectories
    {     
        /// <summary>
        /// Each name maps to every matching path, in the order of the directories given to Init.
        /// </summary>
        protected Dictionary<string, List<string>> _familyNameToFileMap;
 
        public void Init(List<string> familyDirectories)
        {         
            // The map is rebuilt from scratch on each call, so earlier entries are dropped.
            _familyNameToFileMap = new Dictionary<string, List<string>>();

            foreach (var directory in familyDirectories)
            {
                var fileProvider = new FileListProvider(directory, SearchOption.TopDirectoryOnly);

                foreach (var file in fileProvider.GetObjectsFromPath())
                {
                    var name = Path.GetFileNameWithoutExtension(file);
                    // Duplicates are kept. If folders A and B both hold Beam, the list is the A
                    // path then the B path, and FindFamily returns the A path.
                    if (_familyNameToFileMap.ContainsKey(name))
                    {
                        _familyNameToFileMap[name].Add(file);
                    }
                    else
                    {
                        _familyNameToFileMap.Add(name, new List<string> { file });
                    }
                } 
            }
        }       

        protected string FindFamily(string familyName)
        {
            // The lookup uses the default string comparer, so it is case-sensitive. Unknown names
            // yield an empty string, not null.
            if (_familyNameToFileMap.ContainsKey(familyName))
            {
                return _familyNameToFileMap[familyName].FirstOrDefault();
            }
            return string.Empty;
        }

        public Family LoadFamily(Document doc, string familyName)
        {
            Family family = null;

            try
            {
                // Returns null for a blank name, an unknown name or any caught exception,
                // including a call made before Init.
                if (!string.IsNullOrWhiteSpace(familyName))
                {
                    var fileName = FindFamily(familyName);

                    if (!string.IsNullOrWhiteSpace(fileName))
                    {
                        LoadFamilyResult result = LoadFamilyResult.Success;
                        family = FamilyLoaderUtilities.LoadFamilyDoNotOverwriteParameters(doc, fileName, false, ref result);
                    }
                }
            }
            catch { }

            return family;
        }

        public FamilySymbol LoadTypeByNameInTxtFile(Document doc, string familyName, string typeName)
        {
            FamilySymbol familySymbol = null;

            try
            {
                if (!string.IsNullOrWhiteSpace(familyName))
                {
                    var fileName = FindFamily(familyName);

                    if (!string.IsNullOrWhiteSpace(fileName))
                    {
                        // Loads only the named type, with a FamilyLoadOptionsDoNotOvewrite
                        // instance as the load options. familySymbol stays null if nothing is
                        // loaded or an exception is caught.
                        doc.LoadFamilySymbol(fileName, typeName, new FamilyLoadOptionsDoNotOvewrite(), out familySymbol);
                    }
                }
            }
            catch { }

            return familySymbol;
        }
    }
}
