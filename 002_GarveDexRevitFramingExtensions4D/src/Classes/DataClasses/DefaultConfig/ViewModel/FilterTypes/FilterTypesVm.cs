using System;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes
{
    /// <summary>
    /// The types filter's tab of the configuration dialog, shown while the filter is active. A types filter holds no
    /// filters of its own yet, so the tab has no rows and nothing to take back.
    /// </summary>
    public class FilterTypesVm : RuleParameterProviderBase
    {
        public TypesFilter Filter { get; }

        public FilterTypesVm(TypesFilter typesFilter, Action filterChanged)
        {
            Filter = typesFilter;
            GroupName = nameof(FilterTypesVm);
        }

        public void CreateCustomJoinRuleParameters(Document doc, BeamTypesCahce beamCache, bool isInstanceConfiguration)
        {
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionTypesFilter");
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        }

        public void UpdateRuleParameters()
        {
        }
    }
}
