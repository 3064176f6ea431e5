using System.Windows;
using GarveDex.DataAnalytics.GoogleAnalytics;

namespace GarveDex.DataAnalytics
{
    public partial class UiTelemetryTracker
    {
        private static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
            => Ga4TrackerHelper.FindVisualParent<T>(child);
    }
}
