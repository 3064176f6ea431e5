/*
 * Lists RevitAssemblyViewType members for smart views. It drops AssemblyCut, AssemblySheet,
 * AutoDetect, Insulation and CodeForcedBoards from the bound array and sorts the rest by
 * description. Bound values after the first are not read.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters;

using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using Wpf.Extensions.Enums;
using Classes.WorkShop;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;

/// <summary>
///     MultiBinding converter for RevitAssemblyViewType enum.
/// </summary>
public class MultiBindingSmartViewsOrdered: MarkupExtension, IMultiValueConverter
{
    #region Methods

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            var list = (values[0] as EnumerationMember[]).ToList();

            list.RemoveAll(x => (RevitAssemblyViewType)x.Value == RevitAssemblyViewType.AssemblyCut);
            list.RemoveAll(x => (RevitAssemblyViewType)x.Value == RevitAssemblyViewType.AssemblySheet);
            list.RemoveAll(x => (RevitAssemblyViewType)x.Value == RevitAssemblyViewType.AutoDetect);
            list.RemoveAll(x => (RevitAssemblyViewType)x.Value == RevitAssemblyViewType.Insulation);
            list.RemoveAll(x => (RevitAssemblyViewType)x.Value == RevitAssemblyViewType.CodeForcedBoards);

            // Sorting uses the Description strings with the default culture-aware comparer, so the
            // order follows the displayed text, not the enum value. OrderBy keeps the input order
            // for equal descriptions.
            return list.OrderBy(x => x.Description).ToArray();
        }
        catch
        {
        }

        // Reached when the first value is not an EnumerationMember array, or when a member's Value
        // is not a RevitAssemblyViewType.
        return values?.FirstOrDefault();
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException("Not implemented");
    }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    #endregion
}
