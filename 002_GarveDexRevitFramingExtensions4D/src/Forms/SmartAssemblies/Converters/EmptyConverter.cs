/*
 * An identity converter that returns the incoming value in both directions, so a binding using it
 * behaves as if it had no converter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.Converters;

public class EmptyConverter : IValueConverter
{
  public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
  {
    return value;
  }

  public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
   {
      return value;
   }
}
