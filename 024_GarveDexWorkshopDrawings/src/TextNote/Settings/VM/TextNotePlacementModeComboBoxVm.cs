/*
 * View model for a placement-mode combo box that offers seven modes in a fixed order with
 * localized display text. CurrentItem either forwards to a TextNoteAnnotationSettings instance or,
 * when the view model is built without one, keeps its own value.
 */
using GarveDex.Common.Model;
using GarveDex.CommonControls.UI.DisplayModel;
using GarveDex.WorkshopDrawings.Resources;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;
using System.Collections.ObjectModel;

namespace GarveDex.WorkshopDrawings.TextNote.Settings.VM
{
    public class TextNotePlacementModeComboBoxVm : ComboBoxVm<TextNotePlacementMode>
    {
        /// <summary>
        /// When set, this is the only source of CurrentItem; changes made to it elsewhere raise no
        /// notification here.
        /// </summary>
        readonly TextNoteAnnotationSettings _model;
        TextNotePlacementMode _currentItem;

        public TextNotePlacementModeComboBoxVm(TextNoteAnnotationSettings model)
        {
            _model = model;
            Init();
        }

        public TextNotePlacementModeComboBoxVm()
        {
            Init();
        }

        void Init()
        {
            // The list order is the display order, with DefaultSmartAssembliesWithShortDimensions
            // last even though IsDefaultSmartAssemblies groups it with the first entry.
            AvailableItems = new ObservableCollection<DisplayModel<TextNotePlacementMode>>()
            {
             GetItem(TextNotePlacementMode.DefaultSmartAssemblies),
             GetItem(TextNotePlacementMode.HorizontalOnLeft),
             GetItem(TextNotePlacementMode.HorizontalOnRight),
             GetItem(TextNotePlacementMode.BottomNotesOnLeftTopNotesOnRight),
             GetItem(TextNotePlacementMode.Counterclockwise),
             GetItem(TextNotePlacementMode.Clockwise),
             GetItem(TextNotePlacementMode.DefaultSmartAssembliesWithShortDimensions),
           };
        }

        /// <summary>
        /// Each entry carries the enum name as its key, the localized string from
        /// GetMultilanguageString, and the value itself.
        /// </summary>
        static DisplayModel<TextNotePlacementMode> GetItem(TextNotePlacementMode enu)
        {
            return new DisplayModel<TextNotePlacementMode>(enu.ToString(), enu.GetMultilanguageString(), enu);
        }

        /// <summary>
        /// Reads and writes go straight through to the shared settings model; only without one
        /// (the parameterless constructor) is the value kept in this view model.
        /// </summary>
        public override TextNotePlacementMode CurrentItem
        {
            get
            {
                return _model != null ? _model.TextNotePlacementMode : _currentItem;
            }
            // Only CurrentItem is announced, since the model raises no change notification of its
            // own.
            set
            {
                if (_model != null)
                    _model.TextNotePlacementMode = value;
                else
                    _currentItem = value;
                OnPropertyChanged(nameof(CurrentItem));
            }
        }
    }
}
