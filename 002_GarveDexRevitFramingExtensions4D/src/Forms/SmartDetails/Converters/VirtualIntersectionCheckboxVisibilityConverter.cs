/*
 * Shows the virtual-intersection checkbox only when three bound values line up. The connection
 * type must support virtual intersection, the changed category's name must resolve to Parts, and
 * the parameter category must be Structural Framing. Every other combination, and any failure
 * while reading the values, collapses the checkbox.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class VirtualIntersectionCheckboxVisibilityConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var connectionType = (ConnectionType)values[0];
                // The second value is turned into text with ToString and resolved through the
                // supported-categories lookup. A null value throws there, and the result is
                // Collapsed.
                var changedCategory = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(values[1].ToString());
                var parameterCategory = (BuiltInCategory)values[2];

                // Check if current connection type supports virtual intersection
                if (connectionType.IsVirtualIntersectionType())
                {
                    // Example: a virtual-intersection connection type, a changed category that
                    // maps to OST_Parts and a parameter category of OST_StructuralFraming give
                    // Visible. Swapping the two categories gives Collapsed.
                    if (parameterCategory == BuiltInCategory.OST_StructuralFraming &&
                        changedCategory == BuiltInCategory.OST_Parts)
                    {
                        return Visibility.Visible;
                    }
                }
            }
            catch
            {
                // If any error occurs, hide checkbox for safety
            }

            return Visibility.Collapsed;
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
