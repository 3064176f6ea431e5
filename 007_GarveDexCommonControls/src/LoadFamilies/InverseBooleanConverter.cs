/*
 * A one-way WPF value converter that negates a boolean; as a markup extension that returns itself,
 * it can be used inline in XAML bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace GarveDex.CommonControls.LoadFamilies;

[ValueConversion(typeof(bool), typeof(bool))]
public class InverseBooleanConverter : MarkupExtension, IValueConverter
{
    public InverseBooleanConverter()
    {
    }

    public object Convert(object? value, Type targetType, object parameter, CultureInfo culture)
    {
        // For a string target the value is first parsed with bool.Parse, so "True" gives false;
        // the result is still a bool, not a string.
        if (targetType == typeof(string))
        {
            value = bool.Parse((string)value);
        }


        return !((bool)value);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}
