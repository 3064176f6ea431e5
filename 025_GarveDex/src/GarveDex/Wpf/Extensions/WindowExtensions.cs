using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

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

        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        /// <summary>
        /// Takes the minimize and maximize buttons off the window's title bar; call it once its handle exists.
        /// </summary>
        public static void HideMinimizeAndMaximizeButtons(this Window window)
        {
            var hwnd = new WindowInteropHelper(window).Handle;
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~(WS_MAXIMIZEBOX | WS_MINIMIZEBOX));
        }
    }
}
