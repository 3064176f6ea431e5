using System.Collections.Generic;
using System.Linq;
using GarveDex.Common.Model;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories
{
    /// <summary>
    /// Makes the tabs of a configuration tree node: one tab for each rule, named after it, shown by the window's
    /// "DimensionConfigurationView" template.
    /// </summary>
    public class TreeViewTabProviderFactory
    {
        internal readonly IGetRepositoryWithMaybe<DisplayModel> _dimensionTypesRepository;
        private readonly bool _displayFullTextNoteSettings;

        public TreeViewTabProviderFactory(IGetRepositoryWithMaybe<DisplayModel> dimensionTypesRepository, bool displayFullTextNoteSettings)
        {
            _dimensionTypesRepository = dimensionTypesRepository;
            _displayFullTextNoteSettings = displayFullTextNoteSettings;
        }

        public IEnumerable<ITreeViewTabProvider> Create(MeasureRule rule) => CreateTabProviders(new[] { rule });

        public IEnumerable<ITreeViewTabProvider> Create(IEnumerable<MeasureRule> rules) => CreateTabProviders(rules);

        public IEnumerable<ITreeViewTabProvider> CreateTabProviders(IEnumerable<MeasureRule> rules)
            => rules.Select(rule => new TreeViewTabViewModel(new MeasureRuleWrapper(rule, _displayFullTextNoteSettings), rule.DisplayName ?? rule.Name) { Rule = rule, TAG = "DimensionConfigurationView" }).ToList();

        /// <summary>
        /// A tab that holds tabs of its own (the measure details of a rule); its header is highlighted while one of
        /// them measures.
        /// </summary>
        public class NestedTreeViewTabModel : List<TreeViewTabViewModel>
        {
            public bool HasMeasures { get; private set; }

            public void MeasureSettingChanged(bool measure)
            {
                HasMeasures = measure;
            }
        }
    }
}
