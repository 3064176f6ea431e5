/*
 * Decides whether the fixed-number control for an array's element position is enabled. The bound
 * values are a rule, its connection-type settings and a fallback flag. Vertical, horizontal and
 * horizontal real-intersection connections disable the control, and so does a line-based rule
 * whose Y-axis layout is fixedmaxdistance. Otherwise the third value decides, and the result is
 * true when that value is missing or is not a bool.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class IsEnabledElementPositionArrayFixedNumberConverter : MarkupExtension,IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values.Length > 0)
                {
                    if (values[0] is SDRule rule)
                    {
                        // A missing, null or wrongly typed second value throws here or on the next
                        // line. The empty catch swallows that exception, and evaluation continues
                        // to the fallback flag.
                        ConnTypeSettings connTypeSettings = (ConnTypeSettings)values[1];

                        var connectionType = connTypeSettings.ConnectionType;
                        if (connectionType == ConnectionType.VerticalConnections || connectionType == ConnectionType.HorizontalConnections || connectionType == ConnectionType.HorizontalRealIntersection)
                        {
                            return false;
                        }            
                        // Only the Y axis is checked here, while the layout fixed-number converter
                        // checks the X axis.
                        if (rule.YAxis.YLayoutRule == LayoutRule.fixedmaxdistance && rule.IsLineBasedRule())
                        {
                            return false;
                        }
                    }
                }
            }
            catch
            {
            }
            try
            {
                // Example: a rule whose Y layout is not fixedmaxdistance, settings for another
                // connection type and false return false. With only two values the index throws,
                // and true is returned.
                return (bool)values[2];
            }
            catch
            {
                return true;
            }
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
