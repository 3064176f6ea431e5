/*
 * Decides whether the layout-direction control is enabled from three bound values: the connection
 * direction, the connection location and the connection-type settings. Any unset binding value
 * disables the control. Vertical, horizontal and horizontal real-intersection connection types
 * disable it too. Every other path, including a failed cast, enables it.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class IsEnabledElementPositionLayoutDirectionConverter : MarkupExtension,IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // DependencyProperty.UnsetValue is what WPF passes for a binding that produced no
                // value. Such values disable the control before any cast is attempted.
                if (values.Any(v => v == DependencyProperty.UnsetValue))
                {
                    return false;
                }
                // Each of these casts throws on a wrongly typed value, and the catch turns that
                // into true.
                var connectionDirection = (ConnectionDirection)values[0];
                var connectionLocation = (Location)values[1];
                ConnTypeSettings connTypeSettings = (ConnTypeSettings)values[2];
                var connectionType = connTypeSettings.ConnectionType;
                if (connectionType == ConnectionType.VerticalConnections || connectionType == ConnectionType.HorizontalConnections || connectionType == ConnectionType.HorizontalRealIntersection)
                {
                    return false;
                }
                // Start, End and StartAndEnd return true here, and every other location reaches
                // the final true, so the location never changes the outcome.
                if (connectionLocation == Location.End || connectionLocation == Location.Start || connectionLocation == Location.StartAndEnd)
                {
                    return true;
                }
            }
            catch
            {
            }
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
