using System.Windows;

namespace GarveDex.Wpf.Extensions
{
    public static partial class WindowExtensions
    {
        /// <summary>
        /// Places the window in the middle of the parent window's bounds (screen coordinates).
        /// </summary>
        public static void CenterWindow(this Window window, int parentRight, int parentLeft, int parentBottom, int parentTop)
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = parentLeft + (parentRight - parentLeft - window.ActualWidth) / 2;
            window.Top = parentTop + (parentBottom - parentTop - window.ActualHeight) / 2;
        }
    }
}
