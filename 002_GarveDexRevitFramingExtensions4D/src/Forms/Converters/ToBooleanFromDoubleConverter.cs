/*
 * A markup-extension converter between a double flag and a bool: a value equal to 1 maps to true
 * and anything else to false; back again, true gives 1 and false gives 0.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Utilities;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    public class ToBooleanFromDoubleConverter : MarkupExtension, IValueConverter
    {
        public ToBooleanFromDoubleConverter()
        {
        }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null && value != DependencyProperty.UnsetValue)
                {
                    // The unboxing cast requires a boxed double; a boxed int 1, for example,
                    // throws, and the catch returns false.
                    return DoubleUtilities.IsDoublesEqual((double)value, 1);
                }
            }
            catch
            {
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double result = 0;
            try
            {
                // Null throws on ToString and is caught; text that does not parse as a bool yields
                // 0, while "True" yields 1.
                if (Boolean.TryParse(value.ToString(), out var xx))
                {
                    result = xx ?
                        1 : 0;
                }

                return result;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Returning itself lets the converter be written inline in XAML without a declared
        /// resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
