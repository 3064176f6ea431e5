using System.Windows;
using System.Windows.Input;

namespace GarveDex.CommonControls.UI.Commands
{
    /// <summary>
    /// An item of a window's menus: its place, group and identity, and the command it runs.
    /// </summary>
    public interface IUiMenuItem
    {
        CommandVisualState VisualState { get; set; }

        MenuPlaceHolder PlaceHolder { get; set; }

        MenuItemIdentification Group { get; set; }

        MenuItemIdentification Id { get; set; }

        ICommand Command { get; set; }

        Visibility VisibilityState { get; set; }
    }

    public enum CommandVisualState
    {
        Default,
    }

    /// <summary>
    /// Where a menu item is shown.
    /// </summary>
    public enum MenuPlaceHolder
    {
        MainWindow,
    }
}
