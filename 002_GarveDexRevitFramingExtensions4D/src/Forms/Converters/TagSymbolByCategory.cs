/*
 * A WPF multi-value converter narrows a list of elements to those whose category is the tag
 * category paired with a category id bound as the second value. CatIdToTagId holds a fixed table
 * of three id pairs and gives InvalidElementId for anything else; in that case only items without
 * an element, or with an invalid category id, survive. An invalid bound id, fewer than two values,
 * or any exception returns the first bound value unchanged.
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
using GarveDex.Utilities.Extensions;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    public class TagSymbolByCategory : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values.Length > 1)
                {
                    var listItems = ((List<ElementAndIdAndName>) values[0]).ToList();

                    if (values[1] is ElementId)
                    {
                        ElementId elemItem = (ElementId) values[1];

                        // An invalid id skips filtering, so the whole list is shown.
                        if (elemItem != ElementId.InvalidElementId)
                        {

                            ElementId tagCatId = CatIdToTagId(elemItem);

                            // Items whose Elem is null are kept. An element with a null Category
                            // throws here, and the catch returns the unfiltered list.
                            listItems.RemoveAll(x => x.Elem != null && x.Elem.Category.Id != tagCatId);

                            return listItems.ToArray();
                        }
                    }
                }
            }
            catch
            {
                
            }

            return values?.FirstOrDefault();
        }


        /// <summary>
        /// Compares the IntOrLong value of the id against three fixed values; the first match
        /// returns its paired id made by ElementIdWrapper.Create.
        /// </summary>
        public ElementId CatIdToTagId(ElementId catId)
        {

          
            try
            {
                if (catId.IntOrLong() == -2001320L)
                {
                    return ElementIdWrapper.Create(-2005015L);
                }

                if (catId.IntOrLong() == -2009030L)
                {
                    return ElementIdWrapper.Create(-2009040L);
                }

                if (catId.IntOrLong() == -2009000L)
                {
                    return ElementIdWrapper.Create(-2009020L);
                }
            }
            catch
            {

            }

            // Also returned after any swallowed exception, so callers get no exception from this
            // lookup.
            return ElementId.InvalidElementId;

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
