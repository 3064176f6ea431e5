using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    /// <summary>
    /// Shows an enum value in the user's language: the caption of its localization key, else its description, else
    /// its name.
    /// </summary>
    public class MultilangEnumerationConv : MarkupExtension, IValueConverter
    {
        public static string GetMultilanguageString(Enum value)
        {
            return value.GetDescription();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Enum e ? GetMultilanguageString(e) : value;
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
}
