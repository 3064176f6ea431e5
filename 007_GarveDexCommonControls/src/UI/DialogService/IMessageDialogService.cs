namespace GarveDex.CommonControls.UI.DialogService
{
    /// <summary>
    /// Asks the user a question in a message box of the window.
    /// </summary>
    public interface IMessageDialogService
    {
        MessageDialogResult ShowYesNoDialog(string title, string message, MessageDialogResult defaultResult);

        MessageDialogResult ShowYesAppyToAllNoDialog(string title, string message);
    }

    public enum MessageDialogResult
    {
        Yes,
        YesToAll,
        No,
        Abort,
        Cancel,
        Next,
        Back,
        /// <summary>OK.</summary>
        O,
    }
}
