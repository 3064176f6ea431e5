/*
 * Decides whether the X-axis fixed-number control is enabled, using only the rule in the first
 * bound value. The control is disabled for vertical, horizontal and horizontal real-intersection
 * connections. It is also disabled for line-based rules laid out by fixedmaxdistance, and whenever
 * the X axis has fixed number turned off. A first value that is not a rule, or any exception,
 * yields true.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class IsEnabledElementPositionLayoutFixedNumberConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length > 0)
                {
                    if (values[0] is SDRule rule)
                    {
                        // The connection type comes from the rule's own settings, not from a
                        // separate bound value. A null ConnTypeSettings therefore throws, is
                        // caught, and gives true.
                        var connectionType = rule.ConnTypeSettings.ConnectionType;
                        if (connectionType == ConnectionType.VerticalConnections || connectionType == ConnectionType.HorizontalConnections || connectionType == ConnectionType.HorizontalRealIntersection)
                        {
                            return false;
                        }
                        // Example: a line-based rule with XAxis.LayoutRule set to fixedmaxdistance
                        // returns false even when IsEnabledFixedNumber is true.
                        if (rule.XAxis.LayoutRule == LayoutRule.fixedmaxdistance && rule.IsLineBasedRule())
                        {
                            return false;
                        }
                        if (!rule.XAxis.IsEnabledFixedNumber)
                        {
                            return false;
                        }
                        return rule.XAxis.IsEnabledFixedNumber;
                    }
                }
            }
            catch
            {
            }
            // Reached for an empty array, for a first value that is not an SDRule, or for any
            // exception in the checks above.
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
