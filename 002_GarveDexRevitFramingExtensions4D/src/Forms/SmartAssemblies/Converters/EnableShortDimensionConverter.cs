/*
 * Converts a dimensionable item's PriorityItemOnOff to a bool, which is true only when the item is
 * switched on and IsShortDiemnsionEnabled accepts its type. Any other value, or an exception in
 * the check, yields true. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.Converters
{
  public class EnableShortDimensionConverter : MarkupExtension, IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      try
      {
        if(value is PriorityItemOnOff<FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.DimensionableItemType> item)
        {
          return item.OnOff && DimensionableItemTypeUtils.IsShortDiemnsionEnabled(item.Item);
        }
      }
      catch 
      {
      }

      return true;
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
