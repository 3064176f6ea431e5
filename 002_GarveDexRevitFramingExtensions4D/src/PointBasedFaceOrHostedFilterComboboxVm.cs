/*
 * Drives a combo box that picks whether elements are filtered to face-based elements, hosted
 * elements or both. When built with a FilterElementsConfiguration, the selection is read from and
 * written straight to its FaceOrHostBasedFilter, so the combo box edits that model in place.
 * Without a model, the selection lives in a private field. Visibility is set from outside through
 * SetVisibility, but it reads as Hidden whenever the global smart dimension proficiency is Auto.
 */
using System.Collections.ObjectModel;
using System.Windows;
using GarveDex.CommonControls.UI.DisplayModel;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingExtensions4D;
using GarveDex.Revit.FramingExtensions4D.Forms.Extensions.Strings;

/// <summary>
    /// Viewmodel for model PointBasedFaceOrHostedFilter.
    /// </summary>
    public class PointBasedFaceOrHostedFilterComboboxVm : ComboBoxVm<PointFaceOrHostBasedFilter>
    {

        private readonly FilterElementsConfiguration _model;
        private PointFaceOrHostBasedFilter _currentItem;
        public Visibility IsVisible
        {
            get {
                // Auto proficiency hides the combo box regardless of the stored value. Hidden
                // keeps its layout space, unlike the Collapsed default.
                if (GLOBAL_SETTINGS.UserProficiencySmartDimensions == GarveDex.CommonControls.UI.UserProficiencyLevel.Auto)
                {
                    return Visibility.Hidden;
                }
                return _isVisible;
            }
            private set { SetProperty(ref _isVisible, value); }
        }
        private Visibility _isVisible = Visibility.Collapsed;

        /// <summary>
        /// Ctor with provided modelview.PointBasedFaceOrHostedFilter
        /// </summary>
        /// <param name="model">model for viewmodel.</param>
        public PointBasedFaceOrHostedFilterComboboxVm(FilterElementsConfiguration model)
        {
            _model = model;
            Init();
        }
        /// <summary>
        /// Parameterless ctor for PointBasedFaceOrHostedFilter.
        /// </summary>
        public PointBasedFaceOrHostedFilterComboboxVm()
        {
            
            // No model here, so CurrentItem uses _currentItem, which starts at the enum's default
            // value.
            Init();
        }

        private void Init()
        {
            // Replaces AvailableItems with three options in a fixed order: all, face-based only
            // and hosted only. Each is built from the enum member's name, a caption key and the
            // member itself.
            AvailableItems = new ObservableCollection<GarveDex.Common.Model.DisplayModel<PointFaceOrHostBasedFilter>>()
            {
                ((PointFaceOrHostBasedFilter.Both).ToString()).ToDM<PointFaceOrHostBasedFilter>
                    ("globalCaptionAll", PointFaceOrHostBasedFilter.Both),

                ((PointFaceOrHostBasedFilter.FaceBased).ToString()).ToDM<PointFaceOrHostBasedFilter>
                    ("globalCaptionOnlyFaceBased", PointFaceOrHostBasedFilter.FaceBased),

                ((PointFaceOrHostBasedFilter.HostedBased).ToString()).ToDM<PointFaceOrHostBasedFilter>
                    ("globalCaptionOnlyHosted", PointFaceOrHostBasedFilter.HostedBased)
            };
        }

        /// <summary>
        /// Property that represents selected item in viewmodel.
        /// </summary>
        public override PointFaceOrHostBasedFilter CurrentItem
        {
            get
            {
                return this._model != null ? this._model.FaceOrHostBasedFilter : _currentItem;
            }
            set
            {
                // Either branch raises the CurrentItem change. With a model, other holders of the
                // same FilterElementsConfiguration see the new value at once.
                if (this._model != null)
                    this._model.FaceOrHostBasedFilter = value;
                else
                    _currentItem = value;
                OnPropertyChanged(nameof(CurrentItem));
            }
        }

        /// <summary>
        /// Methos which set visibility of filter
        /// </summary>
        /// <param name="visibility"></param>
        public void SetVisibility(Visibility visibility)
        {
            IsVisible = visibility;
        }
    }
