/*
 * Bindable placement settings for text notes: the placement mode, the underline mode and two flags
 * for vertical notes. Each setter stores its value and raises PropertyChanged, with the property
 * name filled in by CallerMemberName. IsDeleteVerticalIfJoinedByCornerWithHorizontalEnabled is
 * computed from the placement mode rather than stored.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace GarveDex.WorkshopDrawings.TextNote.Settings
{
    public class TextNotePositionSettings : INotifyPropertyChanged
    {
        TextNotePlacementMode _textNotePlacementMode;
        TextNoteUnderlinesMode _textNoteUnderlineMode;
        bool _deleteVerticalIfJoinedByCornerWithHorizontal;
        bool _doNotPlaceVerticalTextNotes;
        public TextNotePositionSettings() { }

        public bool DeleteVerticalIfJoinedByCornerWithHorizontal
        {
            get => _deleteVerticalIfJoinedByCornerWithHorizontal;
            set
            {
                _deleteVerticalIfJoinedByCornerWithHorizontal = value;
                OnPropertyChanged();
            }
        }

        public bool DoNotPlaceVerticalTextNotes
        {
            get => _doNotPlaceVerticalTextNotes;
            set
            {
                _doNotPlaceVerticalTextNotes = value;
                OnPropertyChanged();
            }
        }

        public TextNotePlacementMode TextNotePlacementMode
        {
            get { return _textNotePlacementMode; }
            // Also announces the enabled flag, because that flag is derived from the mode and
            // would otherwise not refresh in bindings.
            set
            {
                _textNotePlacementMode = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsDeleteVerticalIfJoinedByCornerWithHorizontalEnabled));
            }
        }

        public TextNoteUnderlinesMode TextNoteUnderlineMode
        {
            get { return _textNoteUnderlineMode; }
            set { _textNoteUnderlineMode = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// False for both smart-assembly placement modes; it only reports this and does not clear
        /// DeleteVerticalIfJoinedByCornerWithHorizontal.
        /// </summary>
        [XmlIgnore]
        public bool IsDeleteVerticalIfJoinedByCornerWithHorizontalEnabled => !TextNotePlacementMode.IsDefaultSmartAssemblies();

        public event PropertyChangedEventHandler? PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
