using GarveDex.CommonControls.UI.DialogService;

namespace GarveDex.CommonControls.UI.Commands
{
    /// <summary>
    /// A command of a window's menus, which asks the user through the window's message service.
    /// </summary>
    public interface IUiCommand
    {
        void Execute(object parameter);

        bool CanExecute(object parameter);

        void Undo();

        void SetMessageService(IMessageDialogService messageDialogService);
    }
}
