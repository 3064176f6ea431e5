/*
 * A multi-value converter returning true only when values[0] is true and the text of values[1]
 * parses as ViewSectionRotation.None. It returns false when the flag is false or the text names
 * another rotation or doesn't parse.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.Converters
{
    public class EnableViewItemRotate90Settings : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// Anything that throws yields true, such as values[0] not being a bool or values[1] being
        /// null while the flag is true.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if ((bool) values[0] && Enum.TryParse(values[1].ToString(), out ViewSectionRotation result))
                {
                    return result == ViewSectionRotation.None;
                }

                return false;
            }
            catch { }

            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("BooleanAndConverter is a OneWay converter.");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
