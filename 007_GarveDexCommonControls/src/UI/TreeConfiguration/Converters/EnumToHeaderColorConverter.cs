/*
 * Turns a header state into a theme colour for a multi-binding, and can also be used inline in
 * XAML as a markup extension. An enum first value is mapped by name onto
 * CustomTabControlHeaderColor, and four of its states give warning colour resources. Any other
 * first value passes a second bound value through unchanged. Errors, or a lone unmatched value,
 * fall back to the box background colour.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Ac.Mui;
using Ac.Products;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.GlobalConstants.ApplicationConstants;
using GarveDex.Wpf.Styles;
using GarveDex.Wpf.Styles.PWGridControls;
using System.Windows.Data;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;


namespace GarveDex.CommonControls.UI.TreeConfiguration.Converters
{
    public class EnumToHeaderColorConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null first value makes GetType throw, and an empty array fails on indexing.
                // Both are caught, and the background colour is returned.
                object value0 = values[0];
                
                if (value0.GetType().IsEnum)
                {
                    // Parsing by name lets any enum type whose member names match be accepted. A
                    // name with no match throws and ends in the fallback colour.
                    CustomTabControlHeaderColor t= (CustomTabControlHeaderColor)Enum.Parse(typeof(CustomTabControlHeaderColor), value0.ToString());
                    switch(t)
                    {

                        case CustomTabControlHeaderColor.Empty:
                            return Theme.GetResource(ThemeResourceKey.ColorWarning);
                        case CustomTabControlHeaderColor.Ready:
                            return Theme.GetResource(ThemeResourceKey.ColorWarning5);
                        case CustomTabControlHeaderColor.Set:
                            return Theme.GetResource(ThemeResourceKey.ColorWarning3);
                        case CustomTabControlHeaderColor.NewItem:
                            return Theme.GetResource(ThemeResourceKey.ColorWarning4);
                    }
                }
                // A non-enum first value, or an enum state outside the four cases, arrives here.
                // For example, values {state, brush} yield the brush.
                if (values.Length > 1)
                {
                    return values[1];
                }
            }
            catch { }
            return Theme.GetResource(ThemeResourceKey.TreeConfigurationBoxBackgroundColor);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The converter works one way only, so two-way bindings must not use it.
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning itself lets XAML write the converter inline, with no resource declaration.
            return this;
        }
    }
}
