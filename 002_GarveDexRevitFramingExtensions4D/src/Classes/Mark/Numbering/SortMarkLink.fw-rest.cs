using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// Where the sort and mark configurations that numbering uses are kept.
    /// </summary>
    public partial class SortMarkLink
    {
        public const string UserSortMarkFolderName = "SortMark";

        /// <summary>
        /// The user's sort and mark folder in the tool's application data, created where missing.
        /// </summary>
        public static string GetUserSortMarkPath()
        {
            return ApplicationData.GetFolderInApplicationDataAndToolFolder(UserSortMarkFolderName);
        }
    }
}
