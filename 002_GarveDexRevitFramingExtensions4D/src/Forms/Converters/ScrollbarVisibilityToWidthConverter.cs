/*
 * A multi-binding converter that passes a width through only while a scrollbar is visible;
 * values[0] must be a double and values[1] a Visibility. For example, 120 with Visible returns
 * 120. Any other visibility, fewer than two values or wrongly typed values return
 * DependencyProperty.UnsetValue, so the target uses its fallback or default width.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    public class ScrollbarVisibilityToWidthConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2)
            {
                return DependencyProperty.UnsetValue; // Retorna valor inválido para evitar mudanças incorretas
            }

            if (values[0] is double originalWidth && values[1] is Visibility scrollBarVisibility)
            {
                return scrollBarVisibility == Visibility.Visible
                    ? originalWidth
                    : DependencyProperty.UnsetValue;
            }

            return DependencyProperty.UnsetValue; // Retorno seguro para evitar erros
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();

    }
}
