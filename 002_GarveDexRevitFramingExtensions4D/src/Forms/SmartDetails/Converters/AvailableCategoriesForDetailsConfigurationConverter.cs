/*
 * Supplies the category names offered for a smart-details configuration through a multi-binding.
 * Split configurations get the folder names of the split categories. Every other configuration
 * gets host categories chosen by the current tool type. The static helpers can also be called from
 * code, and ConvertBack throws, so the converter only works from source to target.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class AvailableCategoriesForDetailsConfigurationConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty array, a null first value or one that is not a SmartDetailsConfiguration
            // all take the host-category branch. In each case the null-conditional yields null,
            // which is not equal to true.
            if (values.Length > 0 && (values[0] as SmartDetailsConfiguration)?.IsSplitConfiguration() == true)
            {
                return ConfigurationsGroupingByCategory.GetCategoriesFolderNames(SmartDetailsGlobalSettings.GetSmartDetailsCategoriesForSplit(), true);
            }
            else
            {
                return GetSmartDetailsAvailableHostCategories();
            }
        }

        public static List<string> GetSmartDetailsAvailableHostCategories()
        {
            // The tool type is read from global static settings, not from the bound values. A
            // change of tool type alone therefore does not re-run this converter.
            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
            {
                return ConfigurationsGroupingByCategory.GetMepSystemsCategories();
            }
            else
            {
                return ConfigurationsGroupingByCategory.GetStructuralCategories();
            }
        }

        /// <summary>
        /// Returns Revit BuiltInCategory values instead of display names. The false argument is
        /// passed unchanged to the supported-categories lookup.
        /// </summary>
        public static List<BuiltInCategory> GetSmartDetailsAvailableHostCategoriesBic()
        {
            return SmartDetailSupportedCategories.GetSmartDetailBasedToolSupportedHostCategories(false).ToList();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        /// <summary>
        /// Returning the instance lets XAML use the converter inline as a markup extension without
        /// declaring it as a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
