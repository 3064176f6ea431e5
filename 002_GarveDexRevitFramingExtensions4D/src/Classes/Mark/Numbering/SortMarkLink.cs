using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// Where the sort and mark configurations that numbering uses are kept: the user's folder, or the folder that
    /// the first item names (the Sort Mark tool's).
    /// </summary>
    public class SortMarkLink
    {
        public const string UserSortMarkFolderName = "SortMark";

        public SortMarkConfigurationsLocation ConfigurationLocationType { get; set; } = SortMarkConfigurationsLocation.UserSortMarkFolder;

        public List<MultiSelectItemWithBrowseCommandModel> Items { get; set; } = new List<MultiSelectItemWithBrowseCommandModel> { new MultiSelectItemWithBrowseCommandModel() };

        /// <summary>
        /// The user's sort and mark folder in the tool's application data, created where missing.
        /// </summary>
        public static string GetUserSortMarkPath()
        {
            return ApplicationData.GetFolderInApplicationDataAndToolFolder(UserSortMarkFolderName);
        }

        public string GetPath()
        {
            return ConfigurationLocationType == SortMarkConfigurationsLocation.UserSortMarkFolder
                ? GetUserSortMarkPath()
                : Items.FirstOrDefault()?.Item;
        }
    }
}
