/*
 * Decides whether the layout-rule control is enabled from the connection-type settings in the
 * first bound value and the X-axis settings in the second. The two checks run in separate try
 * blocks, so a failure while reading the settings does not stop the X-axis check. The control
 * stays enabled when neither check applies.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class IsEnabledElementPositionLayoutRuleConverter : MarkupExtension,IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A missing or wrongly typed first value throws, and the exception is swallowed,
                // so evaluation moves on to the X-axis check.
                ConnTypeSettings connTypeSettings = (ConnTypeSettings)values[0];

                var connectionType = connTypeSettings.ConnectionType;
                if (connectionType == ConnectionType.VerticalConnections || connectionType == ConnectionType.HorizontalConnections || connectionType == ConnectionType.HorizontalRealIntersection)
                {
                    return false;
                }               
            }
            catch
            {
            }
            try
            {
                if (values[1] is XAxisSettings xAxis)
                {
                    // Start and End directions disable the rule outright. Other directions defer
                    // to LayoutDirectionEnumUtils, and its result is inverted because it reports
                    // the disabled state.
                    if (xAxis.LayoutDirection == LayoutDirection.Start || xAxis.LayoutDirection == LayoutDirection.End)
                    {
                        return false;
                    }
                    return !LayoutDirectionEnumUtils.IsLayoutRuleDisabled(xAxis.LayoutDirection);
                }
            }
            catch
            {
            }
            // Reached when values[1] is not XAxisSettings or when reading it throws.
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
