using GarveDex.ProgressBar;

namespace GarveDex.Revit.Extentions.Utilities
{
    /// <summary>
    /// The progress window of a long operation (Progress), with a counter of the items done.
    /// </summary>
    public static partial class ProgressUtilities
    {
        private static int _count;
        private static int _counter;

        public static void Show(string title)
        {
            Progress.Show(title);
        }

        public static void ShowProgress(string title, bool showCancelButton = false, bool useAnimation = false)
        {
            Progress.Show(title);
            if (showCancelButton)
            {
                Progress.ShowCancelButton();
            }
        }

        /// <summary>
        /// Shows the window, counting count items from none.
        /// </summary>
        public static void ShowProgressWithInit(string title, int count, bool useAnimation, bool isNotWindow)
        {
            _count = count;
            _counter = 0;
            Progress.Show(title);
        }

        /// <summary>
        /// Counts count items from none in the window shown.
        /// </summary>
        public static void InitCounter(int count)
        {
            _count = count;
            _counter = 0;
        }

        public static void IncrementProgressCounter(bool isNotWindow = false)
        {
            _counter++;
            Progress.SetStatus($"{_counter}/{_count}");
        }

        public static void SetStatus(string status)
        {
            Progress.SetStatus(status);
        }

        public static void SetComment(string comment, bool isNotWindow = false)
        {
            Progress.SetComment(comment);
        }

        public static bool WasTerminatedByUser()
        {
            return Progress.WasTerminatedByUser;
        }

        public static void Hide(bool resetWindowState = true)
        {
            Progress.Hide(resetWindowState);
        }
    }
}
