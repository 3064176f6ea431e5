/*
 * A WPF multi-value converter narrows a list of id, name and number entries to those whose
 * additional data equals a configuration string bound as the second value. Entries with an invalid
 * element id, or with no additional data, always remain. Any other input shape, or an exception,
 * returns the first bound value unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;


// ReSharper disable once CheckNamespace
namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    using System;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Markup;
    using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews;
    using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
    using Autodesk.Revit.DB;



    public class MultiSheetTemplatesByConfiguration : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values.Length > 1)
                {
                    // values[0] must be a List<ElementIdAndNameAndNumber>; ToList copies it before
                    // removal.
                    var listItems = ((List<ElementIdAndNameAndNumber>) values[0])
                        .ToList();

                    if (values[1] is String)
                    {
                        // The string != test is ordinal and case-sensitive; for example, data "A"
                        // is removed when the bound configuration is "a".
                        listItems.RemoveAll(x =>
                            x.ElementID != ElementId.InvalidElementId && x.AditionalData != null &&
                            x.AditionalData != values[1].ToString());

                        return listItems.ToArray();
                    }
                }
            }
            catch
            {
            }

            // Reached when fewer than two values are bound, when values[1] is not a string, or
            // after an exception.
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
