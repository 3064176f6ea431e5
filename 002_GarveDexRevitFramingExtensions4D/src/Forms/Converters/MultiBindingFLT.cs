/*
 * Filters a bound array of FrameLayerType enumeration members down to the types that are not
 * disabled in the global settings. It acts as a one-way multi-binding, and bound values after the
 * first are ignored.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters;

using Frame.Layers;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using Wpf.Extensions.Enums;

/// <summary>
///     MultiBinding converter for FrameLayerType enum.
/// </summary>
public class MultiBindingFLT : MarkupExtension, IMultiValueConverter
{
    #region Methods

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            var source = values[0];
            if (source is EnumerationMember[] enumerationMembers)
            {
                var layersDisabled = GLOBAL_SETTINGS.GetDisabledLayerTypes();

                // Each member's Value is cast to FrameLayerType, so a member holding another type
                // throws. The converter then returns the unfiltered first value instead.
                var retVal = enumerationMembers.Where(x => !layersDisabled.Contains((FrameLayerType)x.Value)).ToArray();

                return retVal;
            }
        }
        catch
        {
        }

        return values?.FirstOrDefault();
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException("Not implemented");
    }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    #endregion
}
