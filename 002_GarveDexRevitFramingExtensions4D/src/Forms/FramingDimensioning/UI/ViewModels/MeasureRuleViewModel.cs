/*
 * Keeps the measure-rule editing pane in step with whichever rule is selected. On a
 * MeasureRuleChangeEvent it takes a rule wrapper and pushes its parts into a common-settings view
 * model, a text-note settings view model, and one detail view model for each view direction plus
 * one for the nearest element. For each rule it builds a group repository that turns the shared
 * dimension-group source into plain display models, drops some group ids unless the rule is point
 * based, and caches the result by id. Nested rules are handed on to child view models by position,
 * while global geometry rules only get their dimension type resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Autodesk.Revit.DB;

using GarveDex.Common.Commands;

using GarveDex.Repository.Repositories.Interfaces;

using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using GarveDex.Revit.FramingDimensioning.DataAccess.DecoratingRepositories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global;

using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes;

using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public class MeasureRuleViewModel : ViewModelBaseForDetails
    {
        #region fields

        /// <summary>
        /// Used only to subscribe to MeasureRuleChangeEvent, and only by instances that are not
        /// nested.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Source of dimension groups whose display models carry a set of longs; ChangeMeasureRule
        /// adapts it to plain display models for each rule.
        /// </summary>
        private readonly IGetRepositoryWithCategoryAndId<Common.Model.DisplayModel<HashSet<long>>> _dimensionGroupRepository;
        private readonly IRepositoryGetForCategory<Common.Filtering.Interfaces.IFilterBy<Element, Parameter, object>> _availableParameterFiltersRepository;

        /// <summary>
        /// One of the two group filters that ChangeMeasureRule picks from by IsPointBased; both are
        /// assigned in Initialize.
        /// </summary>
        private Func<string, bool> _groupFilterForNotPointRules;
        private Func<string, bool> _defaultGroupFilter;

        /// <summary>
        /// When true the instance is a child of another rule view model, and it is updated through
        /// its parent instead of through the event.
        /// </summary>
        private bool _isNested;

        #endregion fields

        /// <summary>
        /// Child view models for a nested rule, paired with the wrapper's inner rules by index;
        /// ChangeMeasureRule only creates an empty list here and never adds entries.
        /// </summary>
        public List<MeasureRuleViewModel> InnerMeasureRules { get; set; }
        #region cTors

        /// <summary>
        /// All child view models arrive ready-made; the text-note settings are attached to the
        /// common details before Initialize, so the pane is fully wired before any event can reach
        /// it.
        /// </summary>
        public MeasureRuleViewModel(CommonMeasureDetailsViewModel detailsViewModel,
                                    MainTextNoteSettingsViewModel textNoteSettingsViewModel,
                                    MeasureDetailsViewModel horizontalViewModel,
                                    MeasureDetailsViewModel verticalViewModel,
                                    MeasureDetailsViewModel sectionViewModel,
                                    MeasureDetailsViewModel diagonalViewModel,
                                    MeasureDetailsViewModel parallelSectionViewModel,
                                    NearestMeasureDetailsViewModel nearestViewModel,
                                    IGetRepositoryWithCategoryAndId<Common.Model.DisplayModel<HashSet<long>>> dimensionGroupRepository,
                                    IRepositoryGetForCategory<Common.Filtering.Interfaces.IFilterBy<Element, Parameter, object>> availableParameterFiltersRepository,
                                    IEventAggregator eventAggregator,
                                    bool isNested)
        {
            _isNested = isNested;

            #region settings

            CommonDetailsViewModel = detailsViewModel;
            CommonDetailsViewModel.TextNoteSettingsViewModel = textNoteSettingsViewModel;

            #endregion settings

            #region view models

            HorizontalViewModel = horizontalViewModel;
            VerticalViewModel = verticalViewModel;
            SectionViewModel = sectionViewModel;
            DiagonalViewModel = diagonalViewModel;
            ParallelSectionViewModel = parallelSectionViewModel;
            NearestViewModel = nearestViewModel;

            #endregion view models

            #region repositories

            _dimensionGroupRepository = dimensionGroupRepository;
            _availableParameterFiltersRepository = availableParameterFiltersRepository;

            #endregion repositories

            _eventAggregator = eventAggregator;

            // Runs last because SubscribeEvents reads _eventAggregator and _isNested, which are
            // assigned above.
            Initialize();
        }

        #endregion cTors

        public CommonMeasureDetailsViewModel CommonDetailsViewModel { get; private set; }

        public RebarCommonMeasureSettingsWrapper RebarCommonMeasureSettingsVm { get; private set; }

        public MeasureDetailsViewModel HorizontalViewModel { get; private set; }
        public MeasureDetailsViewModel VerticalViewModel { get; private set; }
        public MeasureDetailsViewModel SectionViewModel { get; private set; }
        public MeasureDetailsViewModel DiagonalViewModel { get; private set; }
        public MeasureDetailsViewModel ParallelSectionViewModel { get; private set; }

        public NearestMeasureDetailsViewModel NearestViewModel { get; set; }

        /// <summary>
        /// Event handler and entry point for nested updates: a MeasureRuleWrapper is spread across
        /// the child view models, a GlobalGeometryRuleWrapper only has its dimension type resolved,
        /// and any other object is ignored.
        /// </summary>
        public void ChangeMeasureRule(object wrapper)
        {
            try
            {

            if (!(wrapper is MeasureRuleWrapper rule))
            {

                // Resolves the global rule's dimension type against the wrapper's own
                // DimensionTypes list, passing no repository, and stores what
                // LoadDimensionDisplayModels returns.
                if (wrapper is GlobalGeometryRuleWrapper notTaggedModel)
                    notTaggedModel.Global.DimensionType = LoadDimensionDisplayModels(dimensionTypesRepository: null, dimensionTypes: notTaggedModel.Global.DimensionTypes, selectedDimensionTypeId: notTaggedModel.Global.DimensionType);
            }
            else
            {
                // Point-based rules see every group; for other rules the groups with ids "3" and
                // "4" are filtered out.
                Func<string, bool> groupFilter = rule.IsPointBased ? _defaultGroupFilter : _groupFilterForNotPointRules;

                // A new repository is built on every call so that its filter matches the current
                // rule: each source model is mapped to a DisplayModel with the same Id and Name,
                // kept only if groupFilter accepts its Id, and the results are cached by Id.
                Repository.Repositories.Interfaces.IGetRepositoryWithCategoryAndId<Common.Model.DisplayModel> groupRepository = new CachedGetRepositoryWithCategory<Common.Model.DisplayModel>(
                            new CastRepositoryWithCategory<Common.Model.DisplayModel<HashSet<long>>, Common.Model.DisplayModel>
                                    (_dimensionGroupRepository,
                                        m => new Common.Model.DisplayModel(m.Id, m.Name),
                                        m => groupFilter.Invoke(m.Id)),
                            i => i.Id);

                // A nested rule carries no details of its own here; every inner rule is passed to
                // the child view model at the same position.
                if (rule.IsNestedRule())
                {
                    if (InnerMeasureRules is null)
                        InnerMeasureRules = new List<MeasureRuleViewModel>();

                    // The inner rule at index i goes to InnerMeasureRules[i], so the list must
                    // already hold at least as many view models as the wrapper has inner rules;
                    // otherwise the indexer throws and the catch below shows its message.
                    int iNestedRule = 0;
                    foreach (var nestedRule in rule.InnerMeasureRules)
                    {
                        InnerMeasureRules[iNestedRule].ChangeMeasureRule(nestedRule);
                        iNestedRule++;
                    }
                }
                else
                {
                    // Rebar rules get a settings wrapper around their RebarCommonSettings; for any
                    // other rule the property is cleared so that no rebar settings stay bound.
                    if (rule.Model is RebarMeasureRule rebarMeasureRule)
                    {
                        RebarCommonMeasureSettingsVm = new RebarCommonMeasureSettingsWrapper(rebarCommonSettings: rebarMeasureRule.RebarCommonSettings);
                    }
                    else
                    {
                        RebarCommonMeasureSettingsVm = null;
                        RebarCommonMeasureSettingsVm = null;
                    }

                    // Common details and text-note settings are refreshed first, then each view
                    // direction in turn, and every direction gets the same filtered group
                    // repository.
                    CommonDetailsViewModel.ChangeTotalMeasureDetails(measureRule: rule, groupRepository, availableParameterFiltersRepository: _availableParameterFiltersRepository);
                    CommonDetailsViewModel.TextNoteSettingsViewModel.ConfigurationChanged(textNoteSettings: rule.GeneralTextNoteSettings);
                    // The lambda's parameter type decides the overload: the five directional view
                    // models take a MeasureDetailsWrapper that is looked up by view type, and the
                    // Nearest line takes the rule's NearDetails.
                    ChangeMeasureDetails(rule, ElementViewType.Horizontal, (md) => HorizontalViewModel.ChangeMeasureDetails(rule, md, groupRepository));
                    ChangeMeasureDetails(rule, ElementViewType.Vertical, (md) => VerticalViewModel.ChangeMeasureDetails(rule, md, groupRepository));
                    ChangeMeasureDetails(rule, ElementViewType.Section, (md) => SectionViewModel.ChangeMeasureDetails(rule, md, groupRepository));
                    ChangeMeasureDetails(rule, ElementViewType.Diagonal, (md) => DiagonalViewModel.ChangeMeasureDetails(rule, md, groupRepository));
                    ChangeMeasureDetails(rule, ElementViewType.ParallelSection, (md) => ParallelSectionViewModel.ChangeMeasureDetails(rule, md, groupRepository));
                    ChangeMeasureDetails(rule, ElementViewType.Nearest, (md) => NearestViewModel.ChangeMeasureDetails(rule, md, groupRepository));

                }
            }
            }
            catch (Exception ex)
            {
                // Any failure during the update is reported to the user in a message box and goes
                // no further, so the event publisher never sees the exception.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Takes the first MeasureDetails entry with the given view type; if the rule has none, the
        /// matching view model is not called and keeps whatever it showed before.
        /// </summary>
        private void ChangeMeasureDetails(MeasureRuleWrapper measureRule, ElementViewType viewType, Action<MeasureDetailsWrapper> changeAction)
        {
            MeasureDetailsWrapper measureDetails = measureRule.MeasureDetails.FirstOrDefault(md => md.ViewType == viewType);
            if (measureDetails != null)
                changeAction(measureDetails);
        }

        /// <summary>
        /// Passes the rule's NearDetails to the action when it is present; if it is null, the
        /// nearest view model keeps its previous state.
        /// </summary>
        private void ChangeMeasureDetails(MeasureRuleWrapper measureRule, ElementViewType viewType, Action<MeasureNearDetailsWrapper> changeAction)
        {
            if (measureRule.NearDetails != null)
                changeAction(measureRule.NearDetails);
        }

        #region helper methods

        private void Initialize()
        {
            SubscribeEvents();
            // Group ids that _groupFilterForNotPointRules rejects; the lambda captures this set,
            // so it lives as long as the filter does.
            HashSet<string> _ignoreGroups = new HashSet<string>() { "3", "4" };

            _defaultGroupFilter =
                s => true;

            _groupFilterForNotPointRules = s => !_ignoreGroups.Contains(s);
        }

        #region event subscription

        private void SubscribeEvents()
        {
            // Only top-level instances listen for the event, so a nested child is updated once, by
            // its parent, rather than a second time by the aggregator.
            if(!_isNested)
                _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Subscribe(ChangeMeasureRule);
        }

        #endregion event subscription

        #endregion helper methods

    }
}
