/*
 * View model for the underline-mode combo box, listing NoUnderlines, Underlines and
 * ConnectedUnderlines with localized text. CurrentItem reads and writes a
 * TextNoteAnnotationSettings model when one is given, and a local field otherwise. Its setter
 * refreshes the preview image and the two panel visibilities, which are all derived from it.
 */
using GarveDex.Common.Model;
using GarveDex.CommonControls.UI.DisplayModel;
using GarveDex.WorkshopDrawings.Resources;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;
using System.Collections.ObjectModel;
using System.Windows;

namespace GarveDex.WorkshopDrawings.TextNote.Settings.VM
{
    public class TextNoteUnderlinesModeComboBoxVm : ComboBoxVm<TextNoteUnderlinesMode>
    {
        /// <summary>
        /// Null when the view model is built with the parameterless constructor; in that case
        /// _currentItem holds the selection.
        /// </summary>
        readonly TextNoteAnnotationSettings _model;
        TextNoteUnderlinesMode _currentItem;

        public TextNoteUnderlinesModeComboBoxVm(TextNoteAnnotationSettings model)
        {
            _model = model;
            Init();
        }

        public TextNoteUnderlinesModeComboBoxVm()
        {
            Init();
        }

        void Init()
        {
            AvailableItems = new ObservableCollection<DisplayModel<TextNoteUnderlinesMode>>()
            {
             GetItem(TextNoteUnderlinesMode.NoUnderlines),
             GetItem(TextNoteUnderlinesMode.Underlines),
             GetItem(TextNoteUnderlinesMode.ConnectedUnderlines),
             };
        }

        static DisplayModel<TextNoteUnderlinesMode> GetItem(TextNoteUnderlinesMode enu)
        {
            return new DisplayModel<TextNoteUnderlinesMode>(enu.ToString(), enu.GetMultilanguageString(), enu);
        }

        public override TextNoteUnderlinesMode CurrentItem
        {
            get
            {
                return _model != null ? _model.TextNoteUnderlinesMode : _currentItem;
            }
            // The three extra notifications are needed because PreviewImagePath,
            // IsUnderlinesVisible and JoinCornersUnderlinesVisible are computed from CurrentItem
            // and have no setters that could raise them.
            set
            {
                if (_model != null)
                    _model.TextNoteUnderlinesMode = value;
                else
                    _currentItem = value;
                OnPropertyChanged(nameof(CurrentItem));
                OnPropertyChanged(nameof(IsUnderlinesVisible));
                OnPropertyChanged(nameof(JoinCornersUnderlinesVisible));
                OnPropertyChanged(nameof(PreviewImagePath));
            }
        }

        public string PreviewImagePath
        {
            // Builds a pack URI from a fixed resource folder plus one file per mode; any value
            // outside the three listed modes falls back to the no-underlines image.
            get
            {
                var uri = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component/Resources/PreviewImages/SmartDimensions/DimensionTypeImages/configuration settings/";
                switch (CurrentItem)
                {
                    case TextNoteUnderlinesMode.NoUnderlines:
                        return uri + @"text note positioning no underlines.png";
                    case TextNoteUnderlinesMode.Underlines:
                        return uri + @"text note positioning underlines.png";
                    case TextNoteUnderlinesMode.ConnectedUnderlines:
                        return uri + @"text note positioning connected underlines.png";
                    default:
                        return uri + @"text note positioning no underlines.png";
                }
            }
        }

        /// <summary>
        /// Shows the per-side underline options only for plain Underlines.
        /// </summary>
        public Visibility IsUnderlinesVisible
        {
            get
            {
                if (CurrentItem == TextNoteUnderlinesMode.Underlines) return Visibility.Visible;
                else return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Shows the corner options only for ConnectedUnderlines, so NoUnderlines collapses both
        /// panels.
        /// </summary>
        public Visibility JoinCornersUnderlinesVisible
        {
            get
            {
                if (CurrentItem == TextNoteUnderlinesMode.ConnectedUnderlines) return Visibility.Visible;
                else return Visibility.Collapsed;
            }
        }
    }
}
