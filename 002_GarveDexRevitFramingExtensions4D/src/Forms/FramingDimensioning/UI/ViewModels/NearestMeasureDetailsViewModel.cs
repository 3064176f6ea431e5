/*
 * Backs the nearest-element tab of a measure rule: it holds the rule's near-details wrapper and
 * drives two child view models, one for horizontal and one for vertical nearest measurements.
 * ChangeMeasureDetails moves the MeasureSettingChanged subscription from the previous wrapper's
 * event aggregator to the new one, sets tag visibility for rebar rules, and passes each direction
 * its details along with the rule's group repository. When a wrapper raises MeasureSettingChanged,
 * the tab header colour is worked out again and the flag is passed on to any
 * OnMeasureSettingChanged listener.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;

using GarveDex.CommonControls.UI.TreeConfiguration.Classes;

using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;

using GarveDex.Repository.Repositories.Interfaces;

using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    public class NearestMeasureDetailsViewModel : ViewModelBaseForDetails
    {
        #region fields

        private readonly IGetRepositoryWithMaybe<Common.Model.DisplayModel> _dimensionRepository;
        private readonly IGetRepositoryWithMaybe<Common.Model.DisplayModel> _filtersRepository;
        private readonly IRepositoryGetByIdGetForCategory<Common.Model.DisplayModel> _textNoteParametersRepository;

        private MeasureNearDetailsWrapper _measureDetails;


        #endregion fields

        #region cTors


        public NearestMeasureDetailsViewModel(IGetRepositoryWithMaybe<Common.Model.DisplayModel> dimensionRepository,
                                                    IRepositoryGetByIdGetForCategory<Common.Model.DisplayModel> textNoteParametersRepository)
        {
            _dimensionRepository = dimensionRepository;
            _textNoteParametersRepository = textNoteParametersRepository;

            Initalize();
        }

        #endregion cTors

        /// <summary>
        /// Visible only while a rebar rule is loaded; because this is an auto-property,
        /// ChangeMeasureDetails raises its change notification by hand.
        /// </summary>
        public Visibility TagVisibility { get; set; } = Visibility.Collapsed;

        public MeasureNearDetailsWrapper MeasureDetails
        {
            get=> _measureDetails;
            set
            {
                _measureDetails = value; 
                OnPropertyChanged();
            }
        }

        public NearestMeasurementDetailsViewModel HorizontalDetailsViewModel { get; private set; }
        public NearestMeasurementDetailsViewModel VerticalDetailsViewModel { get; private set; }

        public IEnumerable<Common.Model.DisplayModel> TagTypes { get; private set; }

        #region change object methods

        public GarveDex.CommonControls.UI.TreeConfiguration.Classes.CustomTabControlHeaderColor CustomTabHeaderColor
        {
            // The header is highlighted when either direction has Measure set to true, and it uses
            // the default colour otherwise, including before any details are loaded, when the
            // null-conditional chain yields null; the setter ignores its value and only raises a
            // notification.
            get=> HorizontalDetailsViewModel?.MeasurementDetails?.Measure == true || VerticalDetailsViewModel?.MeasurementDetails?.Measure == true ? CustomTabControlHeaderColor.HighlightedHeaderBackground : CustomTabControlHeaderColor.DefaultBackgroundColor;
            set => OnPropertyChanged();
        } 


        public void ChangeMeasureDetails(MeasureRuleWrapper measureRule, MeasureNearDetailsWrapper measureDetails, Repository.Repositories.Interfaces.IGetRepositoryWithCategoryAndId<Common.Model.DisplayModel> groupRepository)
        {
            // Detaches from the previous wrapper's aggregator before the swap so that setting
            // changes on the old rule no longer recolour this tab; on the first call
            // MeasureDetails is null and nothing happens.
            MeasureDetails?.EventAggregator?.GetEvent<GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.MeasureSettingChanged>()?.Unsubscribe(MeasureSettingChanged);

            TagVisibility = measureRule.Model is RebarMeasureRule ? Visibility.Visible : Visibility.Collapsed;
            OnPropertyChanged(nameof(TagVisibility));

            MeasureDetails = measureDetails;
            // measureDetails must not be null here, because its HorizontalDetails and
            // VerticalDetails are passed straight to the child view models.
            HorizontalDetailsViewModel.ChangeMeasuremenetDetails(measureRule, measureDetails.HorizontalDetails, groupRepository);
            VerticalDetailsViewModel.ChangeMeasuremenetDetails(measureRule, measureDetails.VerticalDetails, groupRepository);

            RemoveIsFrontInViewGroupingIfNotSectionView(measureDetails.ViewType);

            // Raised after both children hold the new details, because the colour is read from
            // their Measure flags.
            OnPropertyChanged(nameof(CustomTabHeaderColor));

            // Subscribes to the new wrapper's aggregator only after the swap, so it pairs with the
            // unsubscribe at the top of the next call.
            MeasureDetails.EventAggregator.GetEvent<GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.MeasureSettingChanged>().Subscribe(MeasureSettingChanged);
        }

        /// <summary>
        /// Optional listener that receives the Measure flag each time a wrapper reports a setting
        /// change; it is held through a WeakAction.
        /// </summary>
        public WeakAction<bool> OnMeasureSettingChanged;

        private void MeasureSettingChanged(bool measure)
        {
            OnPropertyChanged(nameof(CustomTabHeaderColor));

            OnMeasureSettingChanged?.Execute(arg: measure);
        }



        #endregion change object methods

        #region helpers

        /// <summary>
        /// Returns null for Section views; for any other view type it returns a function that
        /// removes "Is Front in View" entries. For example, a list [A, Is Front in View] gives a
        /// new list [A] and the input is left as it was, while a list without that name is returned
        /// as the same instance.
        /// </summary>
        public static Func<List<Common.Model.DisplayModel>, List<Common.Model.DisplayModel>> RemoveIsFrontInViewGroupingIfNotSectionView(ElementViewType viewType)
        {
            Func<List<Common.Model.DisplayModel>, List<Common.Model.DisplayModel>> _removeIsFrontInView = null;
            if (viewType != ElementViewType.Section)
                _removeIsFrontInView = available =>
                {
                    if (available.Any(x => x.Name == "Is Front in View"))
                    {
                        List<Common.Model.DisplayModel> newAvailable = available.ToList();

                        newAvailable.RemoveAll(x => x.Name == "Is Front in View");
                        
                        return newAvailable;
                    }

                    return available;
                };
            
            return _removeIsFrontInView;
        }


        #endregion helpers

        #region initialize methods

        private void Initalize()
        {
            InitializeViewModel();
        }

        #region initialize viewModel

        private void InitializeViewModel()
        {
            // Both directions get the same repositories and show text-note settings; each child
            // loads its dimension types once, in its own constructor.
            HorizontalDetailsViewModel = new NearestMeasurementDetailsViewModel(_dimensionRepository, _filtersRepository, _textNoteParametersRepository, true);
            VerticalDetailsViewModel = new NearestMeasurementDetailsViewModel(_dimensionRepository, _filtersRepository, _textNoteParametersRepository, true);

        }

        #endregion initialize viewModel

        #endregion initialize methods
    }
}
