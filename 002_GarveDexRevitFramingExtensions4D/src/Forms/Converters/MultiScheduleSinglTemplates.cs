/*
 * Two WPF multi-value converters split a bound list of schedule elements by whether the schedule
 * definition carries a category. The single-template converter keeps categorized schedules, the
 * multi-template converter keeps uncategorized ones, and both keep items whose element is null.
 * Filtering runs only when at least two values are bound. With fewer values, or on any exception,
 * the first bound value comes back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    public class MultiScheduleSinglTemplates : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values.Length > 1)
                {
                    // ToList copies values[0], so the removals never touch the bound list.
                    var listItems = ((List<ElementAndIdAndName>) values[0]).ToList();

                    var viewTypeintern = values[1].ToString();

                    // Removes schedules whose definition CategoryId is InvalidElementId. Every
                    // non-null Elem is cast to ViewSchedule, so any other element type throws and
                    // the unfiltered list is returned.
                    listItems.RemoveAll(x => x.Elem != null &&  ((ViewSchedule)x.Elem).Definition.CategoryId == ElementId.InvalidElementId);


                    return listItems.ToArray();
                }
            }
            catch
            {
            }

            // Reached with fewer than two values or after an exception; a null values array gives
            // null.
            var se = values?.FirstOrDefault();
            {
                return se;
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
    public class MultiScheduleMultiTemplates : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values.Length > 1)
                {
                    var listItems = ((List<ElementAndIdAndName>) values[0]).ToList();

                    var viewTypeintern = values[1].ToString();

                    // This is the opposite test: schedules that have a category are removed,
                    // leaving the uncategorized ones plus entries with a null element.
                    listItems.RemoveAll(x =>
                        x.Elem != null && ((ViewSchedule) x.Elem).Definition.CategoryId !=
                        ElementId.InvalidElementId);

                
                    return listItems.ToArray();
                }
            }
            catch
            {
            }

            // Same fallback as the single-template converter: the first bound value, unfiltered.
            var se = values?.FirstOrDefault();
            {
                return se;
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
