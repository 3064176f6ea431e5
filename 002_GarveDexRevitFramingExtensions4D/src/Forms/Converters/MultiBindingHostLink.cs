/*
 * Narrows the FrameLayerType choices offered for a wall layer. Convert copies the bound member
 * array into a list, and FilterOutInvalidFramingLayers relabels NONE and drops globally disabled
 * types. When a HostObjectLayerConfigVM is bound second, it also applies the core or non-core
 * placement rule and the cached configuration filter. It then appends a placeholder for the
 * layer's current type if that type was filtered out. Any exception returns the first bound value
 * unchanged.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters;

using Autodesk.Revit.DB;
using Classes.Configuration.ConfigurationFilters;
using Classes.Utils;
using Frame.Layers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using Wpf.Extensions.Enums;

/// <summary>
///     MultiBinding converter filtering FrameLayerType members for a HostObjectLayerConfigVM.
/// </summary>
public class MultiBindingHostLink : MarkupExtension, IMultiValueConverter
{
    #region Static Methods

    /// <summary>
    /// Edits the list in place, and the step order matters: relabelling runs before removal, and
    /// the placeholder check runs last so it sees the final list. Without a view model, only the
    /// relabel and disabled-type steps run.
    /// </summary>
    public static void FilterOutInvalidFramingLayers(List<EnumerationMember> framingLayersToFilterOut, HostObjectLayerConfigVM? hostObjectLayerConfigVm)
    {
        if (framingLayersToFilterOut == null)
        {
            return;
        }

        SetNoneStringForInvalidConfigurations(framingLayersToFilterOut);

        var layersDisabled = GLOBAL_SETTINGS.GetDisabledLayerTypes();
        framingLayersToFilterOut.RemoveAll(x => layersDisabled.Contains((FrameLayerType)x.Value));

        if (hostObjectLayerConfigVm != null)
        {
            if (hostObjectLayerConfigVm.IsInCoreBoundary)
            {
                framingLayersToFilterOut.RemoveAll(x => !IsAllowedInCoreLayer((FrameLayerType)x.Value));
            }
            else
            {
                framingLayersToFilterOut.RemoveAll(x => IsDisallowedInNonCore((FrameLayerType)x.Value, hostObjectLayerConfigVm));
            }

            // The filter comes from a cache and may be null. In that case visibility is not
            // checked.
            var filter = FrameConfigurationsFilterProvider.GetCached();
            if (filter != null)
            {
                framingLayersToFilterOut.RemoveAll(x =>
                {
                    var flt = (FrameLayerType)x.Value;
                    return !filter.IsVisible(flt);
                });
            }

            // Suppose the layer's current type was removed, for example Frame on a non-structural,
            // non-core layer. A "-- Not found - ... --" entry carrying that same value is
            // appended, so the current selection still has a matching item.
            if (framingLayersToFilterOut.All(x => (FrameLayerType)x.Value != hostObjectLayerConfigVm.FramingLayerType))
            {
                framingLayersToFilterOut.Add(new EnumerationMember
                {
                    Description = $"-- Not found - {EnumHellper.GetDescription(hostObjectLayerConfigVm.FramingLayerType)} --",
                    Value       = hostObjectLayerConfigVm.FramingLayerType
                });
            }
        }
    }

    #endregion

    #region Properties impl

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            // ToList copies the array, so removals do not touch the bound array, but the member
            // objects and their renamed descriptions are shared. A non-array first value leaves
            // list null: the filter returns early, then list.ToArray throws and control falls to
            // the final return.
            var list                         = (values[0] as EnumerationMember[])?.ToList();
            if (values.Length > 1)
            {
                var hostObjectLayerConfigVm = values[1] as HostObjectLayerConfigVM;
                if (hostObjectLayerConfigVm != null)
                {
                    FilterOutInvalidFramingLayers(list, hostObjectLayerConfigVm);
                    return list.ToArray();
                }
            }

            FilterOutInvalidFramingLayers(list, null);
            return list.ToArray();
        }
        catch
        {
        }

        return values[0];
    }

    public static bool IsAllowedInCoreLayer(FrameLayerType flt)
    {
        return flt == FrameLayerType.NONE ||
               flt == FrameLayerType.Frame ||
               flt == FrameLayerType.WoodLog ||
               flt.IsHorizontalOrVerticalNailer() ||
               flt.IsSecondaryFrame() ||
               flt.IsSheathing() ||
               flt.IsSiding();
    }

    /// <summary>
    /// Returns true only for Frame or WoodLog, and never when the layer's material function is
    /// Structure. For example, Frame on a Structure layer gives false and is kept, while Frame on a
    /// layer with any other function gives true and is removed.
    /// </summary>
    public static bool IsDisallowedInNonCore(FrameLayerType flt, HostObjectLayerConfigVM? layer)
    {
        var predicate = flt == FrameLayerType.Frame || flt == FrameLayerType.WoodLog;

        if (layer is not null && layer.TmpLayerInfo?.Layer?.Function == MaterialFunctionAssignment.Structure)
        {
            return false;
        }

        return predicate;
    }

    private static void SetNoneStringForInvalidConfigurations(List<EnumerationMember> tmp)
    {
        try
        {
            foreach (var enumerationMember in tmp)
            {
                if ((FrameLayerType)enumerationMember.Value == FrameLayerType.NONE)
                {
                    enumerationMember.Description = "None";
                }
            }
        }
        catch
        {
        }
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException("Not implemented");
    }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;

    #endregion
}
