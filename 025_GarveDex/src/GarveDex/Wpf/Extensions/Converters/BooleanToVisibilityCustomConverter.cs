/*
 * Converts a bool to the visibility of a control, with a shared instance for code that needs no
 * XAML resource.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GarveDex.Wpf.Extensions.Converters
{
    /// <summary>
    /// True shows, false collapses; back, visible is true.
    /// </summary>
    public class BooleanToVisibilityCustomConverter : IValueConverter
    {
        public static readonly BooleanToVisibilityCustomConverter Shared = new BooleanToVisibilityCustomConverter();

        /// <summary>
        /// Anything but a boxed true, such as false, null or a non-bool, gives Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is true ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Hidden and Collapsed both give false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => value is Visibility visibility && visibility == Visibility.Visible;
    }
}
