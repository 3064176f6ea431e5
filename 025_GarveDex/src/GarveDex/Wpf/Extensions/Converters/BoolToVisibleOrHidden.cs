using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GarveDex.Wpf.Extensions.Converters
{
    /// <summary>
    /// True shows, false hides and keeps the place in the layout; back, visible is true.
    /// </summary>
    public class BoolToVisibleOrHidden : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is true ? Visibility.Visible : Visibility.Hidden;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => value is Visibility visibility && visibility == Visibility.Visible;
    }
}
