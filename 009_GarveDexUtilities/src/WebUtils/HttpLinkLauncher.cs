using System.Diagnostics;

namespace GarveDex.Utilities.WebUtils
{
    public static partial class HttpLinkLauncher
    {
        /// <summary>
        /// Opens the link (web address, mailto: or file) with the program the system has for it.
        /// </summary>
        public static void OpenLink(string link)
        {
            Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
        }
    }
}
