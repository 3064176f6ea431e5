using System.Windows.Forms;

namespace GarveDex.Revit.Extentions.Utilities
{
    public static class MessageBoxExtensions
    {
        /// <summary>
        /// Shows the text as a message to the user (MessageBoxUtilities.ShowMessage1).
        /// </summary>
        public static void ShowMessage1(this string message, MessageBoxIcon icon = MessageBoxIcon.Information, bool useAnimation = false)
        {
            MessageBoxUtilities.ShowMessage1(message, icon, useAnimation);
        }
    }
}
