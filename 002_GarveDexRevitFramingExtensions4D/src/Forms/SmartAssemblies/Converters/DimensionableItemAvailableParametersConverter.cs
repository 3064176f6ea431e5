/*
 * A multi-binding converter that trims the parameter choices offered for a dimensionable item.
 * values[0] is the full CustomBuiltinParameterItem list and values[1] the item's
 * PriorityItemOnOff. For an opening or closed-loop hole dimensioned with a single host-side
 * reference, only CustomWidthAndHeight and the none entry stay; otherwise only
 * CustomWidthAndHeight is removed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.Converters;

public class DimensionableItemAvailableParametersConverter : MarkupExtension, IMultiValueConverter
{
    /// <summary>
    /// Any exception returns values[0] unfiltered. If values[0] is not a
    /// List&lt;CustomBuiltinParameterItem&gt;, resultList is null, the removal throws, and the
    /// catch returns the original.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            bool removeCustomWidthAndHeight = false;
            var forBoolean = (PriorityItemOnOff<FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.DimensionableItemType>) values[1];
            if (forBoolean != null && DimensionableItemTypeUtils.IsOpeningOrClosedLoopHole(forBoolean.Item) && forBoolean.CreateDimensionWithSingleHostSideReference)
                removeCustomWidthAndHeight = true;

            // ToList copies, so removal never touches the bound source list.
            var resultList = (values[0] as List<CustomBuiltinParameterItem>)?.ToList();
            RemoveCustomWidthAndHeight(resultList, removeCustomWidthAndHeight);
            return resultList;
        }
        catch 
        {
            
        }

        return values[0];
    }

    private static void RemoveCustomWidthAndHeight(List<CustomBuiltinParameterItem> allAllignTypes, bool removeAllExceptCustomWidthAndHeight)
    {
        // Iterates backwards so RemoveAt doesn't shift unvisited indices. For example, [None, A,
        // CustomWidthAndHeight] with the flag set leaves [None, CustomWidthAndHeight]; without the
        // flag it leaves [None, A].
        for (int i = allAllignTypes.Count - 1; i >= 0; i--)
        {
            var item = allAllignTypes[i];
            if (removeAllExceptCustomWidthAndHeight)
            {
                if(item.CustomBuiltinParameter != CustomBuiltInParameters.CustomWidthAndHeight && !item.IsNone())
                    allAllignTypes.RemoveAt(i);

                continue;
            }
            
            if(item.CustomBuiltinParameter == CustomBuiltInParameters.CustomWidthAndHeight)
                allAllignTypes.RemoveAt(i);
        }
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException("Not implemented");
    }

    /// <summary>
    /// Returns itself so the converter can be written inline as a XAML markup extension.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}
