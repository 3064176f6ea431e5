using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarveDex.DataAnalytics.GoogleAnalytics
{
    public partial class Ga4TrackerHelper
    {
        /// <summary>
        /// Sends the collected events and drops the tracking when the window closes, or when a control that is no
        /// window unloads.
        /// </summary>
        private void DisposeGAHelperOnWindowClose()
        {
            if (_window is Window window)
            {
                window.Closed += OnWindowClosed;
            }
            else if (_window != null)
            {
                _window.Unloaded += OnControlUnloaded;
            }
        }

        internal static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }
    }
}
