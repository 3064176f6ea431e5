using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace GarveDex.Common.UI
{
    /// <summary>
    /// Makes Revit's main window the owner of a window, so that it stays in front of Revit and closes with it.
    /// </summary>
    public static class RevitOwnerWindowHandler
    {
        public static void SetOwner(Window window)
        {
            if (window == null)
            {
                return;
            }
            new WindowInteropHelper(window).Owner = Process.GetCurrentProcess().MainWindowHandle;
        }
    }
}
