using System;
using System.Windows;
using System.Windows.Interop;
using GarveDex.HelpWindow.Events;
using GarveDex.Wpf.Common;

namespace GarveDex.HelpWindow.ToolTipModlessWindow
{
    /// <summary>
    /// Base of the configuration windows: the help button of the title bar is published on the global event
    /// aggregator, and the modeless windows it owns (help tooltips, popups) move with it.
    /// </summary>
    public class HelpWindowBase : Window
    {
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_CONTEXTHELP = 0xF180;

        private Point _lastLocation = new Point(double.NaN, double.NaN);

        /// <summary>
        /// Whether the framing tool's windows can show help: the application holds the helper style
        /// ("MainWindowHelperStyle") that the framing windows take then.
        /// </summary>
        public static bool IsFramingToolSupported()
        {
            return Application.Current?.TryFindResource("MainWindowHelperStyle") is Style;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            (PresentationSource.FromVisual(this) as HwndSource)?.AddHook(WindowMessage);
        }

        private IntPtr WindowMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SYSCOMMAND && (wParam.ToInt32() & 0xFFF0) == SC_CONTEXTHELP)
            {
                EventAggregatorProvider.GetGlobalEventAggregator().GetEvent<PressWindowsChromeHelpButtonEvent>()
                    .Publish(new PressWindowsChromeHelpButtonPayload(this));
                handled = true;
            }
            return IntPtr.Zero;
        }

        protected void TreeConfigMainWindow_OnLocationChanged(object sender, EventArgs e)
        {
            MoveOwnedWindows();
        }

        protected void TreeConfigMainWindow_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            MoveOwnedWindows();
        }

        private void MoveOwnedWindows()
        {
            if (!double.IsNaN(_lastLocation.X))
            {
                foreach (Window owned in OwnedWindows)
                {
                    owned.Left += Left - _lastLocation.X;
                    owned.Top += Top - _lastLocation.Y;
                }
            }
            _lastLocation = new Point(Left, Top);
        }
    }
}
