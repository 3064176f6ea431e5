using System.IO;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;

namespace GarveDex.Revit.FramingExtensions4D.Classes.StartUp
{
    public static partial class FramingStartupUtils
    {
        /// <summary>
        /// The transaction's failure handling with the warnings that framing raises deleted.
        /// </summary>
        public static FailureHandlingOptions GetFailureHandlingOptions(Transaction transaction)
        {
            return transaction.GetFailureHandlingOptions().SetFailuresPreprocessor(new AssemblyFailuresPreprocessor());
        }

        public static void SetFailureHandlingOptions(Transaction transaction, FailureHandlingOptions options)
        {
            transaction.SetFailureHandlingOptions(options);
        }

        /// <summary>
        /// The library folder of the workshop's grid and gravity point families.
        /// </summary>
        public static string GetWorkshopGridAndGravityPointMainLibraryFilesLocation()
        {
            return Path.Combine(LoadFramingTypesFromLibraryService.GetPathToFamilyLibraryDatabase(), LoadFramingTypesFromLibraryService.GravityPointAndGridFamilies);
        }
    }
}
