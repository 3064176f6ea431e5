using System.Collections.Generic;
using System.Windows;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// The modeless windows open at the moment, one per key. Active is set while a modeless command runs.
    /// </summary>
    public static class ModlessCommandState
    {
        private static readonly Dictionary<string, Window> OpenWindows = new Dictionary<string, Window>();

        public static bool Active { get; set; }

        /// <summary>
        /// Returns the window to show; if a window is already open for the key, brings it forward and returns null.
        /// </summary>
        public static Window Show(Window window, string guid, out bool windowWasAlreadyOpened)
        {
            if (OpenWindows.TryGetValue(guid, out Window opened))
            {
                windowWasAlreadyOpened = true;
                opened.WindowState = WindowState.Normal;
                opened.Activate();
                return null;
            }

            windowWasAlreadyOpened = false;
            if (window != null)
            {
                OpenWindows[guid] = window;
                window.Closed += (sender, args) => OpenWindows.Remove(guid);
            }
            return window;
        }
    }
}
