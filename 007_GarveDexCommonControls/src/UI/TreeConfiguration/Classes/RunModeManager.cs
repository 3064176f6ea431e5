/*
 * Opens a WPF window either as a blocking dialog or as a non-blocking window, depending on a fixed
 * run mode.
 */
using System.Windows;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Classes
{
    public class RunModeManager
    {
        private readonly CommandRunMode _mode = CommandRunMode.Modeless;

        public bool? Show(Window window, string guid, out bool windowWasAlreadyOpened)
        {
            // Assigned up front because the out value must be set on every path, including the
            // default branch.
            windowWasAlreadyOpened = false;
            switch (_mode)
            {
                case CommandRunMode.Modal or CommandRunMode.ValidationOnly:
                    // Yields null when ModlessCommandState.Show returns null, otherwise the dialog
                    // result.
                    return ModlessCommandState.Show(window, guid, out windowWasAlreadyOpened)?.ShowDialog();
                case CommandRunMode.Modeless:
                    ModlessCommandState.Show(window, guid, out windowWasAlreadyOpened)?.Show();
                    // A modeless window gives no result, so true is returned regardless.
                    return true;
                default:
                    return true;
            }
        }

        public bool? ShowOpening(Window window)
        {
            switch (_mode)
            {
                case CommandRunMode.Modal or CommandRunMode.ValidationOnly:
                    return window?.ShowDialog();
                case CommandRunMode.Modeless:
                    window.Show();
                    return true;
                default:
                    return true;
            }
        }
    }
}
