using Autodesk.Revit.UI;
using Ac.Mui;

namespace GarveDex.Revit.SortAndCope.Utilities
{
    public class UtilitiesSortCope
    {
        /// <summary>
        /// Shows the localized message of key under title.
        /// </summary>
        public static void ShowMessage(string key, string title)
        {
            TaskDialog.Show(title, Localization.GetString(key));
        }
    }
}
