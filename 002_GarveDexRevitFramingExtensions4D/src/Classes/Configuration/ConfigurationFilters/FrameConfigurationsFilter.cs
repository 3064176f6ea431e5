using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters;

/// <summary>
/// The frame layer types whose configurations the configuration lists offer: the user hides the others.
/// </summary>
public class FrameConfigurationsFilter
{
    public HashSet<FrameLayerType> HiddenLayerTypes { get; } = [];

    public bool IsVisible(FrameLayerType layerType) => !HiddenLayerTypes.Contains(layerType);
}

/// <summary>
/// The filter the user last set in the configuration dialog; null until one is set.
/// </summary>
public static class FrameConfigurationsFilterProvider
{
    private static FrameConfigurationsFilter _cached;

    public static FrameConfigurationsFilter GetCached() => _cached;

    internal static void SetCached(FrameConfigurationsFilter filter) => _cached = filter;
}

/// <summary>
/// The configuration dialog's tab of the filter: a row a frame layer type, ticked when its configurations are offered.
/// </summary>
public class FrameConfigurationsFilterVm : RuleParameterProviderBase
{
    private const string RulePrefix = "configurationsFilter";

    public static FrameConfigurationsFilterVm Get()
    {
        var filter = FrameConfigurationsFilterProvider.GetCached() ?? new FrameConfigurationsFilter();
        var vm = new FrameConfigurationsFilterVm
        {
            DisplayName = Localization.GetString("captionFrameConfigurationsFilter"),
            TAG = "ConfigurationsFilter"
        };
        foreach (var layerType in Enum.GetValues(typeof(FrameLayerType)).Cast<FrameLayerType>().Where(x => x != FrameLayerType.NONE))
        {
            vm.RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter(RulePrefix + layerType,
                EnumHellper.GetDescription(layerType), filter.IsVisible(layerType)));
        }
        return vm;
    }

    /// <summary>Sets the filter from the rows.</summary>
    public void Update()
    {
        var filter = new FrameConfigurationsFilter();
        foreach (var rp in RuleParameters.FindParameterStartingWith(RulePrefix))
        {
            if (!rp.GetValueBoolean() && Enum.TryParse(rp.Name.Substring(RulePrefix.Length), out FrameLayerType layerType))
                filter.HiddenLayerTypes.Add(layerType);
        }
        FrameConfigurationsFilterProvider.SetCached(filter);
    }
}
