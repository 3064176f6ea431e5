using Autodesk.Revit.UI;

namespace GarveDex.Revit.Extentions.Licensing
{
    public static class LicenseMessage
    {
        /// <summary>
        /// Tells the user that the command can't run because its licence was refused.
        /// </summary>
        public static void ShowRefused(string title)
        {
            TaskDialog.Show(title, Ac.Mui.Localization.GetString("messageLicenceRefused"));
        }
    }
}
