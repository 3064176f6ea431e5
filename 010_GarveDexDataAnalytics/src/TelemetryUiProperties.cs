/*
 * Declares three WPF attached properties that any DependencyObject can carry: a name string
 * defaulting to empty, a do-not-track flag defaulting to false and a track-selected-item flag
 * defaulting to true. Each has the static Get/Set pair that WPF uses to read and write attached
 * properties from XAML.
 */
using System.Windows;

namespace GarveDex.DataAnalytics
{
    public static class TelemetryUiProperties
    {
        /// <summary>
        /// AffectsMeasure means that changing the value on a framework element invalidates its
        /// layout measure pass.
        /// </summary>
        public static readonly DependencyProperty TelemetryNameProperty =
            DependencyProperty.RegisterAttached(
                "TelemetryName",
                typeof(string),
                typeof(TelemetryUiProperties),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// An element that never set the property returns the empty-string default; null comes back
        /// only if null was set explicitly.
        /// </summary>
        public static string GetTelemetryName(DependencyObject obj)
            => (string)obj.GetValue(TelemetryNameProperty);

        public static void SetTelemetryName(DependencyObject obj, string value)
            => obj.SetValue(TelemetryNameProperty, value);

        public static readonly DependencyProperty TelemetryDoNotTrackProperty =
            DependencyProperty.RegisterAttached(
                "TelemetryDoNotTrack",
                typeof(bool),
                typeof(TelemetryUiProperties),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static bool GetTelemetryDoNotTrack(DependencyObject obj)
            => (bool)obj.GetValue(TelemetryDoNotTrackProperty);

        public static void SetTelemetryDoNotTrack(DependencyObject obj, bool value)
            => obj.SetValue(TelemetryDoNotTrackProperty, value);

        /// <summary>
        /// Defaults to true, so an element that never sets it reads as true.
        /// </summary>
        public static readonly DependencyProperty TelemetryTrackSelectedItemProperty =
            DependencyProperty.RegisterAttached(
                "TelemetryTrackSelectedItem",
                typeof(bool),
                typeof(TelemetryUiProperties),
                new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static bool GetTelemetryTrackSelectedItem(DependencyObject obj)
            => (bool)obj.GetValue(TelemetryTrackSelectedItemProperty);

        public static void SetTelemetryTrackSelectedItem(DependencyObject obj, bool value)
            => obj.SetValue(TelemetryTrackSelectedItemProperty, value);
    }
}
