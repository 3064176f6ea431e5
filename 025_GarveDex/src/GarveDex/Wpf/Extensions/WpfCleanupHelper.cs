using System.Windows;

namespace GarveDex.Wpf.Extensions
{
    public static class WpfCleanupHelper
    {
        /// <summary>
        /// Lets go of what a closed window holds: its view model and its content.
        /// </summary>
        public static void CleanupWindow(Window window)
        {
            window.DataContext = null;
            window.Content = null;
        }
    }
}
