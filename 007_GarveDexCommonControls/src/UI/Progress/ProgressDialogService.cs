/*
 * Implements the progress interface over the shared ProgressBar.Progress window, keeping its own
 * step counter. ProgressInit sets the total and resets the count, and each ProgressNext adds one;
 * both write the status as done/total, such as 3/10.
 */
namespace GarveDex.CommonControls.UI.Progress
{
    /// <summary>
    /// Reports progress in the progress window: the status line counts the steps done.
    /// </summary>
    public class ProgressDialogService : IProgressReportService
    {
        private int _stepCount;
        private int _stepsDone;

        public void Show(string title, bool topMost)
        {
            ProgressBar.Progress.Show(title, true, topMost);
        }

        public void ProgressInit(int stepCount)
        {
            _stepCount = stepCount;
            _stepsDone = 0;
            ProgressBar.Progress.SetStatus($"{_stepsDone}/{_stepCount}");
        }

        public void ProgressNext()
        {
            // There is no cap, so a sixth call after ProgressInit(5) shows 6/5. Before any
            // ProgressInit the total is 0, so the first call shows 1/0.
            _stepsDone++;
            ProgressBar.Progress.SetStatus($"{_stepsDone}/{_stepCount}");
        }

        public void SetComment(string comment)
        {
            ProgressBar.Progress.SetComment(comment);
        }

        public void ShowCancelButton()
        {
            ProgressBar.Progress.ShowCancelButton();
        }

        public bool WasTerminatedByUser() => ProgressBar.Progress.WasTerminatedByUser;

        public void Hide()
        {
            ProgressBar.Progress.Hide();
        }
    }
}
