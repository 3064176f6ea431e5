/*
 * Returns a Revit BasicFileInfo's document version as a string, via GetDocumentVersion.
 */
using Autodesk.Revit.DB;

namespace GarveDex.Utilities.FileUtils
{
    public static class BasicFileInfoExtensions
    {
        public static string GetSavedInVersion(this BasicFileInfo bfi)
        {
            return bfi.GetDocumentVersion().ToString();
        }
    }
}
