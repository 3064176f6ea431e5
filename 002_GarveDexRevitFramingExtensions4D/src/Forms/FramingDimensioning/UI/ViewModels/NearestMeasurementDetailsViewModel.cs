/*
 * Edits one direction of a nearest-element measurement: it holds the current rule and that
 * direction's details wrapper, and provides the choice lists the view binds to. The direction
 * lists, the dimension types, and the measure-side providers for each view and measurement type
 * are filled once, at construction. Only the text-note parameters are reloaded on each change,
 * because they depend on the rule's category. ChangeMeasuremenetDetails then passes the wrapper's
 * dimension type and text-note parameter through the base class's LoadDimensionDisplayModels
 * against those lists and writes back what it returns.
 */
using System.Collections.Generic;

using GarveDex.Repository.Repositories.Interfaces;

using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using System;
using System.Linq;
using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public partial class NearestMeasurementDetailsViewModel : ViewModelBaseForDetails
    {
        #region fields

        private readonly IGetRepositoryWithMaybe<Common.Model.DisplayModel> _dimensionTypesRepository;
        private readonly IRepositoryGetByIdGetForCategory<Common.Model.DisplayModel> _textNoteParametersRepository;
        private readonly IGetRepositoryWithMaybe<Common.Model.DisplayModel> _filtersRepository;

        private NearestElementMeasurementDetailsWrapper _measurementDetails;
        private MeasureRuleWrapper _measureRule;

        #endregion fields

        #region CTor

        public NearestMeasurementDetailsViewModel(IGetRepositoryWithMaybe<Common.Model.DisplayModel> dimensionTypesRepository,
                                                  IGetRepositoryWithMaybe<Common.Model.DisplayModel> filtersRepository,
                                                  IRepositoryGetByIdGetForCategory<Common.Model.DisplayModel> textNoteParametersRepository,
                                                  bool displayTextNoteSettings = true)
        {
            // Set before Initialize and not changed afterwards by this class; the caller in the
            // nearest tab always passes true.
            DisplayTextNoteSettings = displayTextNoteSettings;

            #region repositories

            _dimensionTypesRepository = dimensionTypesRepository;
            _filtersRepository = filtersRepository;
            _textNoteParametersRepository = textNoteParametersRepository;

            #endregion repositories

            // Runs after the repositories are assigned because LoadDimensionTypes reads
            // _dimensionTypesRepository.
            Initialize();
        }

        #endregion Cctor

        #region properties

        public NearestElementMeasurementDetailsWrapper MeasurementDetails
        {
            get { return _measurementDetails; }
            set
            {
                _measurementDetails = value;
                OnPropertyChanged();
            }
        }

        public MeasureRuleWrapper MeasureRule
        {
            get { return _measureRule; }
            set
            {
                _measureRule = value;
                OnPropertyChanged();
            }
        }

        public IReadOnlyCollection<HorizontalDirection> HorizontalSides { get; private set; }
        public IReadOnlyCollection<VerticalDirection> VerticalSides { get; private set; }
        public IReadOnlyCollection<SearchForNearestDirection> SearchNearestDirections { get; private set; }

        /// <summary>
        /// Looks up a provider by the details' view type and then by measurement type. Only
        /// Horizontal and Vertical measurement types have entries, so any other type makes the
        /// indexer throw, and the property also needs MeasurementDetails and MeasureRule to be set.
        /// </summary>
        public IEnumerable<MeasureSide> MeasureSides
        {
            get => MeasureSidesByView[MeasurementDetails.ViewType][MeasurementDetails.MeasurementType].Provide(MeasureRule.Model, MeasurementDetails.ViewType, MeasurementDetails.MeasurementType);
        }
        /// <summary>
        /// One inner dictionary per ElementViewType value, each holding a side provider for the
        /// Horizontal and Vertical measurement types.
        /// </summary>
        public IReadOnlyDictionary<ElementViewType, IDictionary<MeasurementType, Common.ValueProviders.Interfaces.IValueProvider<MeasureRule, ElementViewType, MeasurementType, MeasureSide[]>>> MeasureSidesByView { get; private set; }

        public IEnumerable<Common.Model.DisplayModel> DimensionTypes { get; private set; }

        public IEnumerable<Common.Model.DisplayModel> TextNoteParameters { get; private set; }

        #endregion properties

        #region control methods

        #region change 

        public bool DisplayTextNoteSettings { get; set; }

        /// <summary>
        /// The rule and details are assigned first, which raises their notifications; the parameter
        /// list is then reloaded for the new rule's category before the wrapper's selections are
        /// resolved against it.
        /// </summary>
        public void ChangeMeasuremenetDetails(MeasureRuleWrapper measureRule, NearestElementMeasurementDetailsWrapper measurementDetails, Repository.Repositories.Interfaces.IGetRepositoryWithCategoryAndId<Common.Model.DisplayModel> groupsRepository)
        {
            MeasureRule = measureRule;
            MeasurementDetails = measurementDetails;
            #region need category

            // The category comes from
            // DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid
            // applied to the rule's model, so the parameter list follows the selected rule.
            var parameetsForCategory = _textNoteParametersRepository.GetForCatagory(DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid(measureRule: measureRule.Model));
            TextNoteParameters = parameetsForCategory;

            #endregion need category

            // The dimension type is checked against the list loaded at construction, with the
            // repository supplied; the text-note parameter is checked against the list just
            // reloaded, with no repository.
            MeasurementDetails.DimensionType = LoadDimensionDisplayModels(_dimensionTypesRepository, DimensionTypes, MeasurementDetails.DimensionType);
            MeasurementDetails.TextNoteText.Parameter = LoadDimensionDisplayModels(dimensionTypesRepository: null, dimensionTypes: TextNoteParameters, MeasurementDetails.TextNoteText.Parameter);
        }

        #endregion change 

        #region helpers for wrappers of this class

        #endregion helpers

        #endregion control methods

        /// <summary>
        /// Source collections come first and dimension types second; nothing here depends on a
        /// rule, so this runs once per instance.
        /// </summary>
        private void Initialize()
        {
            InitializeSourceCollections();
            LoadDimensionTypes();
        }

        private void LoadDimensionTypes()
        {
            // Read once from the repository; DimensionTypes is not refreshed when the rule changes
            // later.
            DimensionTypes = _dimensionTypesRepository.Get();
        }

        /// <summary>
        /// The choices the pane lists: the directions, and for each view and direction the sides an element may be
        /// measured at.
        /// </summary>
        private void InitializeSourceCollections()
        {
            HorizontalSides = Enum.GetValues(typeof(HorizontalDirection)).Cast<HorizontalDirection>().ToList();
            VerticalSides = Enum.GetValues(typeof(VerticalDirection)).Cast<VerticalDirection>().ToList();
            SearchNearestDirections = Enum.GetValues(typeof(SearchForNearestDirection)).Cast<SearchForNearestDirection>().ToList();
            // For example, the Section view maps to {Horizontal: AllMeasureSides, Vertical:
            // AllMeasureSides}, and every other view type gets its own inner dictionary of the
            // same shape. The cast types each inner value as IDictionary so that the result fits
            // MeasureSidesByView.
            MeasureSidesByView = Enum.GetValues(typeof(ElementViewType)).Cast<ElementViewType>().ToDictionary(
                view => view,
                view => (IDictionary<MeasurementType, IValueProvider<MeasureRule, ElementViewType, MeasurementType, MeasureSide[]>>)new Dictionary<MeasurementType, IValueProvider<MeasureRule, ElementViewType, MeasurementType, MeasureSide[]>>
                {
                    [MeasurementType.Horizontal] = new AllMeasureSides(),
                    [MeasurementType.Vertical] = new AllMeasureSides()
                });
        }

        /// <summary>
        /// Ignores all three arguments and returns a new array of every MeasureSide value, in
        /// declaration order, on each call.
        /// </summary>
        private class AllMeasureSides : IValueProvider<MeasureRule, ElementViewType, MeasurementType, MeasureSide[]>
        {
            public MeasureSide[] Provide(MeasureRule rule, ElementViewType viewType, MeasurementType measurementType)
                => Enum.GetValues(typeof(MeasureSide)).Cast<MeasureSide>().ToArray();
        }
    }
}
