namespace GarveDex.CommonControls.UI.Progress
{
    /// <summary>
    /// Reports the progress of a long operation of counted steps, which the user may cancel.
    /// </summary>
    public interface IProgressReportService
    {
        void Show(string title, bool topMost);

        void ProgressInit(int stepCount);

        void ProgressNext();

        void SetComment(string comment);

        void ShowCancelButton();

        bool WasTerminatedByUser();

        void Hide();
    }
}
