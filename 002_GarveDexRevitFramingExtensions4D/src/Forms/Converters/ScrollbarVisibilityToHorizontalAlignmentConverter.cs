/*
 * Maps a scrollbar's Visibility to a horizontal alignment: Visible gives Left, while Hidden,
 * Collapsed or any non-Visibility value gives Stretch. ConvertBack throws NotSupportedException,
 * so the converter suits one-way bindings only.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    public class ScrollbarVisibilityToHorizontalAlignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Visibility visibility)
                return visibility == Visibility.Visible ? HorizontalAlignment.Left : HorizontalAlignment.Stretch;
            return HorizontalAlignment.Stretch;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();

    }
}
