/*
 * Shows Revit task dialogs and turns the button the user presses into a MessageDialogResult, so
 * callers never deal with TaskDialogResult. Each call builds a new dialog, shows it modally and
 * returns once it closes, and nothing is kept between calls.
 */
using Ac.Mui;
using Autodesk.Revit.UI;

namespace GarveDex.CommonControls.UI.DialogService
{
    /// <summary>
    /// Asks the user in Revit's task dialog.
    /// </summary>
    public class MessageDialogService : IMessageDialogService
    {
        public MessageDialogResult ShowYesNoDialog(string title, string message, MessageDialogResult defaultResult)
        {
            // Only a defaultResult of Yes makes Yes the default button. Any other value, such as
            // YesToAll or Cancel, makes No the default.
            var dialog = new TaskDialog(title)
            {
                MainInstruction = message,
                CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
                DefaultButton = defaultResult == MessageDialogResult.Yes ? TaskDialogResult.Yes : TaskDialogResult.No
            };
            // Anything but Yes gives No, closing the dialog included.
            return dialog.Show() == TaskDialogResult.Yes ? MessageDialogResult.Yes : MessageDialogResult.No;
        }

        /// <summary>A message with an OK button; the task dialog has no place for the image.</summary>
        public MessageDialogResult ShowOkDialogWithImage(string title, string message, MessageDialogResult defaultResult, object image)
        {
            new TaskDialog(title) { MainInstruction = message, CommonButtons = TaskDialogCommonButtons.Ok }.Show();
            // The dialog offers only OK, so the result is O whatever defaultResult was.
            return MessageDialogResult.O;
        }

        public MessageDialogResult ShowYesAppyToAllNoDialog(string title, string message)
        {
            // With no common buttons, the three command links are the only choices, and their
            // captions come from Localization.
            var dialog = new TaskDialog(title) { MainInstruction = message, CommonButtons = TaskDialogCommonButtons.None };
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, Localization.GetString("buttonYes"));
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, Localization.GetString("buttonYesToAll"));
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink3, Localization.GetString("buttonNo"));
            switch (dialog.Show())
            {
                case TaskDialogResult.CommandLink1:
                    return MessageDialogResult.Yes;
                case TaskDialogResult.CommandLink2:
                    return MessageDialogResult.YesToAll;
                // Any other result, including a closed dialog, counts as No.
                default:
                    return MessageDialogResult.No;
            }
        }
    }
}
