using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingDimensioning.Common.Messaging
{
    /// <summary>
    /// Tells the user a message, an error or asks a yes/no question in the host's task dialog.
    /// </summary>
    public class Messenger : IMessenger
    {
        public void ShowMessage(string text, string caption)
        {
            new TaskDialog(caption) { MainInstruction = text, CommonButtons = TaskDialogCommonButtons.Ok }.Show();
        }

        public void ShowError(string text, string caption)
        {
            new TaskDialog(caption) { MainInstruction = text, MainIcon = TaskDialogIcon.TaskDialogIconError, CommonButtons = TaskDialogCommonButtons.Ok }.Show();
        }

        public bool AskQuestion(string text, string caption)
        {
            return new TaskDialog(caption) { MainInstruction = text, CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No }.Show() == TaskDialogResult.Yes;
        }
    }
}
