using System.Windows.Forms;

namespace GarveDex.Revit.Extentions.Utilities
{
    public static class MessageBoxUtilities
    {
        /// <summary>
        /// Shows the message with the icon and an OK button, above other windows when asked.
        /// </summary>
        public static DialogResult ShowMessage1(string message, MessageBoxIcon icon = MessageBoxIcon.Information, bool onTop = false,
            bool useAnimation = false, bool isNotWindow = true)
        {
            if (onTop)
            {
                using (var owner = new Form { TopMost = true })
                {
                    return MessageBox.Show(owner, message, string.Empty, MessageBoxButtons.OK, icon);
                }
            }

            return MessageBox.Show(message, string.Empty, MessageBoxButtons.OK, icon);
        }
    }
}
