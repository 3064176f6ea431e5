using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.Extentions.Utilities
{
    /// <summary>
    /// Views that a document takes over from other project files.
    /// </summary>
    public static partial class DuplicateViewUtils
    {
        /// <summary>
        /// Copies into the active document the schedules of the project files (.rvt) of the library folder that it
        /// does not hold yet (by name), in a transaction of its own.
        /// </summary>
        public static void DuplicateSchedulesFromLibrary(UIDocument uiDoc, string directory, SearchOption searchOption)
        {
            if (!Directory.Exists(directory))
            {
                return;
            }
            var doc = uiDoc.Document;
            foreach (var file in Directory.GetFiles(directory, "*.rvt", searchOption))
            {
                var libraryDoc = uiDoc.Application.Application.OpenDocumentFile(file);
                if (libraryDoc == null)
                {
                    continue;
                }
                try
                {
                    var existing = new HashSet<string>(new FilteredElementCollector(doc).OfClass(typeof(ViewSchedule)).Select(x => x.Name));
                    var ids = new FilteredElementCollector(libraryDoc).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>()
                        .Where(x => !x.IsTemplate && !existing.Contains(x.Name)).Select(x => x.Id).ToList();
                    if (ids.Any())
                    {
                        using (var transaction = new Transaction(doc, "Duplicate schedules"))
                        {
                            transaction.Start();
                            ElementTransformUtils.CopyElements(libraryDoc, ids, doc, Transform.Identity, new CopyPasteOptions());
                            transaction.Commit();
                        }
                    }
                }
                finally
                {
                    libraryDoc.Close(false);
                }
            }
        }
    }
}
