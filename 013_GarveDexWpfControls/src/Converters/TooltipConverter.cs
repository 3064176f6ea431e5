using GarveDex.Wpf.Controls.Components;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace GarveDex.Wpf.Controls.Converters;

/// <summary>
/// Identity converter. ProvideValue returns this same object, so each markup use has its own
/// instance. ConvertBack throws, so bind one-way only.
/// </summary>
public class TooltipConverter : MarkupExtension, IValueConverter
{

    /// <summary>
    /// Passes <paramref name="value"/> through unchanged.
    /// </summary>
    public object Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        return value;
    }

    /// <summary>
    /// Not supported — this converter is one-way.
    /// </summary>
    public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        => throw new NotSupportedException();

    public override object? ProvideValue(IServiceProvider serviceProvider)
     => this;
}
