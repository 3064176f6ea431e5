/*
 * Two WPF multi-value converters narrow a bound list for display. The first takes an array of
 * enumeration members and drops each member whose header type is not allowed with the global
 * standard header stud setting. The second takes a list of elements and, when exactly one built-in
 * category is bound as the second value, keeps only items that have no element or whose element's
 * category matches. Both return a new array on success and leave the bound source untouched. Each
 * returns itself from ProvideValue, so XAML can create it inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using Autodesk.Revit.DB;
using GarveDex.Utilities.Extensions;
using GarveDex.Wpf.Extensions.Enums;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    public class MultiBindingValidOpeningHeaderType : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {


                // values[0] must be an EnumerationMember array; ToList makes a separate list, so
                // RemoveAll below does not change the bound array.
                var listItems = ((EnumerationMember[])values[0]).ToList();

                

                // Each member's Value is cast to OpeningHeaderType; a Value of another type
                // throws, and the catch then returns the unfiltered array.
                listItems.RemoveAll(x => !OpeningHeaderTypeUtils.IsConfigurationAllowed((OpeningHeaderType)x.Value , GLOBAL_SETTINGS.StandartHeaderStudType));

                return listItems.ToArray();

              
            }
            catch
            {
            }

            // Reached only after an exception; it yields the original array, or null when values
            // itself is null.
            return values?.FirstOrDefault();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }


    public class MultiBindingCategories : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // With a single bound value nothing is filtered, and control falls through to
                // return that value unchanged.
                if (values.Length > 1)
                {
                    var listItems = ((List<ElementAndIdAndName>) values[0])
                        .ToList();

                    if (values[1] is List<BuiltInCategory>)
                    {
                        List<BuiltInCategory> categoryList = values[1] as List<BuiltInCategory>;
                        if (categoryList.Count == 1)
                        {
                            BuiltInCategory category = categoryList.FirstOrDefault();


                            // Items whose Elem is null are kept. The others are kept only when the
                            // IntOrLong value of their category id equals the bound category cast
                            // to long.
                            listItems.RemoveAll(x => x.Elem != null && x.Elem.Category.Id.IntOrLong() != (long) category);


                            return listItems.ToArray();
                        }
                        else
                        {
                            // With zero or several bound categories no filter applies, so the
                            // original list object is returned as is.
                            return values?.FirstOrDefault();
                        }

                    }
                }
            }
            catch
            {
            }

            // Also reached when values[1] is not a List<BuiltInCategory>.
            var se = values?.FirstOrDefault();
            {
                return se ;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

}
