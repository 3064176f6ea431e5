// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public enum TaskDialogResult { None = 0, Ok = 1, Cancel = 2, Retry = 4, Yes = 6, No = 7, Close = 8, CommandLink1 = 1001, CommandLink2 = 1002, CommandLink3 = 1003, CommandLink4 = 1004 }

    [Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    public enum TaskDialogCommandLinkId { CommandLink1 = 1001, CommandLink2 = 1002, CommandLink3 = 1003, CommandLink4 = 1004 }

    public enum TaskDialogIcon { TaskDialogIconNone, TaskDialogIconWarning, TaskDialogIconError, TaskDialogIconInformation, TaskDialogIconShield }

    /// <summary>
    /// A dialog with no window: Show writes it to the console and returns the next answer the run was given
    /// (Answers), else Cancel where the dialog offers it, else Close, as closing the window would.
    /// </summary>
    public class TaskDialog
    {
        /// <summary>Stand-in: the answers the run gives the dialogs it shows, in order.</summary>
        public static Queue<TaskDialogResult> Answers { get; } = new Queue<TaskDialogResult>();

        public TaskDialog(string title) { Title = title; }

        public string Title { get; set; }
        public string Id { get; set; }
        public bool TitleAutoPrefix { get; set; } = true;
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; } = TaskDialogCommonButtons.Close;
        public TaskDialogResult DefaultButton { get; set; }

        /// <summary>A box the user ticks so this dialog is not shown again; it stays unticked here.</summary>
        public void EnableDoNotShowAgain(string id, bool enable, string text) { }

        /// <summary>A choice that closes the dialog with the result of its id.</summary>
        public void AddCommandLink(TaskDialogCommandLinkId id, string mainInstruction) => MainContent = string.Join(" ", MainContent, "[" + mainInstruction + "]").Trim();

        public TaskDialogResult Show()
        {
            var answer = Answers.Count > 0 ? Answers.Dequeue()
                : (CommonButtons & TaskDialogCommonButtons.Cancel) != 0 ? TaskDialogResult.Cancel : TaskDialogResult.Close;
            Console.WriteLine("TaskDialog [" + Title + "] " + string.Join(" ", MainInstruction, MainContent).Trim() + " -> " + answer);
            return answer;
        }

        public static TaskDialogResult Show(string title, string mainInstruction) =>
            new TaskDialog(title) { MainInstruction = mainInstruction }.Show();
    }
}
