/*
 * Three WPF value converters that map a NumberingPart<ParamInfo> to a bool for XAML bindings. Any
 * other value, or any exception, yields false. Each is a MarkupExtension whose ProvideValue
 * returns the instance itself, so it can be written inline in a binding without a resource entry.
 * ConvertBack always throws, which limits them to one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

using GarveDex.BimCore.Models.Parameters;
using GarveDex.Common.DTO;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.UI.Converters {

    /// <summary>
    /// Yields the part's IsMainCalculatedPart flag.
    /// </summary>
    public class IsMainNumberingPartsControlConverter : MarkupExtension, IValueConverter {

        public IsMainNumberingPartsControlConverter() {

        }

        public object Convert(object value , Type targetType, object parameter, CultureInfo culture) {
            try {
                // The pattern test matches only NumberingPart<ParamInfo> and its subclasses. A
                // NumberingPart<IParamInfo> instance is not matched and yields false.
                if(value is NumberingPart<ParamInfo> numberingPart) {
                    return numberingPart.IsMainCalculatedPart;
                }
            }catch { }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider) {
            return this;
        }

    }

    /// <summary>
    /// Yields true when the part's parameter stores integers.
    /// </summary>
    public class IsParameterOfTypeIntegerPartsControlConverter : MarkupExtension, IValueConverter {

        public IsParameterOfTypeIntegerPartsControlConverter() {

        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            try {
                if(value is NumberingPart<ParamInfo> numberingPart) {
                    // A part with a null Parameter throws here, which the catch turns into false.
                    return numberingPart.Parameter.ParamStorageType == Autodesk.Revit.DB.StorageType.Integer;
                }
            } catch { }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider) {
            return this;
        }
    }

    /// <summary>
    /// Yields true when the unit type looked up from the parameter's DUT is accepted by
    /// MyUnit.IsValidUnitType.
    /// </summary>
    public class IsParameterValidUnitsPartsControlConverter : MarkupExtension, IValueConverter {

        public IsParameterValidUnitsPartsControlConverter() {

        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            try {
                if(value is NumberingPart<ParamInfo> numberingPart) {
                    return GarveDex.Revit.UnitUtilities.MyUnit.IsValidUnitType(GarveDex.Revit.UnitUtilities.HelperUtilities.UnitTypeEnumerator.GetUnitType(numberingPart.Parameter.DUT));
                }
            } catch { }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException("Not implemented");
        }

        public override object ProvideValue(IServiceProvider serviceProvider) {
            return this;
        }
    }

}
