using System.Drawing;
using System.Windows.Forms;

namespace GarveDex.ProgressBar
{
    /// <summary>
    /// The one modeless progress window of a long operation: title, status and comment lines and a Cancel button
    /// that sets WasTerminatedByUser. The texts stay while the window is hidden without resetting its state.
    /// </summary>
    public static partial class Progress
    {
        private static Form _form;
        private static Label _status;
        private static Label _comment;
        private static Button _cancel;

        public static bool IsShown { get; private set; }

        public static bool WasTerminatedByUser { get; private set; }

        public static void Show(bool resetWindowState = true, bool topMost = true)
        {
            if (resetWindowState || _form == null)
            {
                Reset();
            }

            _form.TopMost = topMost;
            _form.Show();
            IsShown = true;
            Application.DoEvents();
        }

        public static void Show(string title, bool resetWindowState = true, bool topMost = true)
        {
            Show(resetWindowState, topMost);
            SetTitle(title);
        }

        /// <summary>
        /// Hides the window; forceHide also closes it, so the next Show opens a new one.
        /// </summary>
        public static void Hide(bool resetWindowState = true, bool forceHide = false)
        {
            IsShown = false;
            if (_form == null)
            {
                return;
            }

            _form.Hide();
            if (forceHide)
            {
                _form.Dispose();
                _form = null;
            }
            else if (resetWindowState)
            {
                Reset();
            }
        }

        /// <summary>
        /// Shows the window again as it was when it was hidden.
        /// </summary>
        public static void Reveal()
        {
            Show(false);
        }

        public static void SetTitle(string title)
        {
            Update(() => _form.Text = title);
        }

        public static void SetStatus(string status)
        {
            Update(() => _status.Text = status);
        }

        public static void SetComment(string comment)
        {
            Update(() => _comment.Text = comment);
        }

        public static void ShowCancelButton()
        {
            Update(() => _cancel.Visible = true);
        }

        public static void HideCancelButton()
        {
            Update(() => _cancel.Visible = false);
        }

        private static void Update(System.Action change)
        {
            if (_form == null)
            {
                Reset();
            }

            change();
            if (IsShown)
            {
                Application.DoEvents();
            }
        }

        private static void Reset()
        {
            WasTerminatedByUser = false;
            if (_form != null)
            {
                _form.Text = _status.Text = _comment.Text = string.Empty;
                _cancel.Visible = false;
                return;
            }

            _form = new Form { FormBorderStyle = FormBorderStyle.FixedDialog, ControlBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(420, 110) };
            _status = new Label { Location = new Point(12, 12), Size = new Size(396, 20) };
            _comment = new Label { Location = new Point(12, 40), Size = new Size(396, 20) };
            _cancel = new Button { Text = "Cancel", Location = new Point(333, 72), Visible = false };
            _cancel.Click += (s, e) => WasTerminatedByUser = true;
            _form.Controls.AddRange(new Control[] { _status, _comment, _cancel });
        }
    }
}
