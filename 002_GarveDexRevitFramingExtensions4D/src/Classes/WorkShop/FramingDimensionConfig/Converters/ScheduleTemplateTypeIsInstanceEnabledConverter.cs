/*
 * Enables a schedule control only when a view config item uses the per-instance schedule template
 * type and has its view template enabled. Any other bound value leaves the control enabled.
 */
using GarveDex.Revit.FramingExtensions4D.Forms;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using GarveDex.Revit.FramingExtensions4D.Classes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.FramingDimensionConfig.Converters
{
    public class ScheduleTemplateTypeIsInstanceEnabledConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The `as` cast yields null for a null value and for any object that is not an
            // AssemblyViewConfigItem, so both cases fall through to the default below.
            var current = (value as AssemblyViewConfigItem);
            if (current != null)
                return (current.ScheduleViewTemplateType == Assembly.CreateUpdate.Schedule.ScheduleViewTemplateType.ScheduleInstance) &&current.IsViewTemplateEnabled;

            // Defaults to enabled, so a control whose data context is not a config item stays
            // usable.
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
           // Conversion runs one way only; a binding that tries to write back gets
           // NotSupportedException.
           throw new System.NotSupportedException(); 
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning itself lets XAML use the converter inline as a markup extension without
            // declaring it as a resource.
            return this;
        }
    }
}
