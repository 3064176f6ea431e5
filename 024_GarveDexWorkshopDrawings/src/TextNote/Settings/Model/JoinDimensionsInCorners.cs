/*
 * Bindable settings that choose between note underlines and joined dimension corners, raising
 * PropertyChanged on each property change. The two modes exclude each other: turning underlines on
 * turns corner joining off and resets the nested placement mode, and setting corner joining
 * switches all four corner flags. Allow maps a corner to its flag, and GetCopy makes a shallow
 * copy.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace GarveDex.WorkshopDrawings.TextNote.Settings.Model
{
    public class JoinDimensionsInCorners : INotifyPropertyChanged
    {
        bool _putNoteUnderlines;
        /// <summary>
        /// By default corners are joined on all four sides and underlines are off.
        /// </summary>
        bool _joinDimensionCorners = true;
        bool _joinTopLeftCorner = true;
        bool _joinTopRightCorner = true;
        bool _joinBottomLeftCorner = true;
        bool _joinBottomRightCorner = true;
        bool _noteUnderlineTop;
        bool _noteUnderlineBottom;
        bool _noteUnderlineLeft;
        bool _noteUnderlineRight;
        /// <summary>
        /// Nested position settings; copies from GetCopy share this instance by reference.
        /// </summary>
        TextNotePositionSettings _textNotePositionSetings = new TextNotePositionSettings();
        TextNotePlacementMode _textNotePlacementMode;

        public JoinDimensionsInCorners()
        {
        }

        /// <summary>
        /// Not serialized, and separate from TextNotePositionSetings.TextNotePlacementMode, which
        /// is the one PutNoteUnderlines writes.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public TextNotePlacementMode TextNotePlacementMode
        {
            get { return _textNotePlacementMode; }
            set { _textNotePlacementMode = value; OnPropertyChanged(nameof(TextNotePlacementMode)); }
        }

        public bool PutNoteUnderlines
        {
            get { return _putNoteUnderlines; }
            // Also announces IsTextNotePossitionsEnabled, which is derived from this flag. Only
            // switching on cascades: JoinDimensionCorners is cleared, which in turn clears all
            // four corner flags, and the nested placement mode becomes DefaultSmartAssemblies.
            // Switching off leaves the corner settings as they are.
            set
            {
                _putNoteUnderlines = value;
                OnPropertyChanged(nameof(PutNoteUnderlines));
                OnPropertyChanged(nameof(IsTextNotePossitionsEnabled));
                if (value)
                {
                    JoinDimensionCorners = false;
                    TextNotePositionSetings.TextNotePlacementMode = TextNotePlacementMode.DefaultSmartAssemblies;
                }
            }
        }

        public bool NoteUnderlineTop
        {
            get { return _noteUnderlineTop; }
            set
            {
                _noteUnderlineTop = value;
                OnPropertyChanged(nameof(NoteUnderlineTop));
            }
        }
        public bool NoteUnderlineBottom
        {
            get { return _noteUnderlineBottom; }
            set
            {
                _noteUnderlineBottom = value;
                OnPropertyChanged(nameof(NoteUnderlineBottom));
            }
        }
        public bool NoteUnderlineLeft
        {
            get { return _noteUnderlineLeft; }
            set
            {
                _noteUnderlineLeft = value;
                OnPropertyChanged(nameof(NoteUnderlineLeft));
            }
        }
        public bool NoteUnderlineRight
        {
            get { return _noteUnderlineRight; }
            set
            {
                _noteUnderlineRight = value;
                OnPropertyChanged(nameof(NoteUnderlineRight));
            }
        }
        public bool JoinDimensionCorners
        {
            get { return _joinDimensionCorners; }
            // Only true clears PutNoteUnderlines, so the two setters cannot loop: each cascades
            // only when set to true and sets the other to false. Either value is copied to all
            // four corner flags, overwriting individual choices.
            set
            {
                _joinDimensionCorners = value;
                OnPropertyChanged(nameof(JoinDimensionCorners));
                if (value) PutNoteUnderlines = false;
                JoinBottomLeftCorner = JoinBottomRightCorner = JoinTopLeftCorner = JoinTopRightCorner = value;
            }
        }
        public bool JoinTopLeftCorner
        {
            get { return _joinTopLeftCorner; }
            set
            {
                _joinTopLeftCorner = value;
                OnPropertyChanged(nameof(JoinTopLeftCorner));
            }
        }
        public bool JoinTopRightCorner
        {
            get { return _joinTopRightCorner; }
            set
            {
                _joinTopRightCorner = value;
                OnPropertyChanged(nameof(JoinTopRightCorner));
            }
        }
        public bool JoinBottomLeftCorner
        {
            get { return _joinBottomLeftCorner; }
            set
            {
                _joinBottomLeftCorner = value;
                OnPropertyChanged(nameof(JoinBottomLeftCorner));
            }
        }
        public bool JoinBottomRightCorner
        {
            get { return _joinBottomRightCorner; }
            set
            {
                _joinBottomRightCorner = value;
                OnPropertyChanged(nameof(JoinBottomRightCorner));
            }
        }
        /// <summary>
        /// Replacing the instance raises no change notification.
        /// </summary>
        public TextNotePositionSettings TextNotePositionSetings
        {
            get { return _textNotePositionSetings; }
            set { _textNotePositionSetings = value; }
        }

        /// <summary>
        /// Text note positions are editable only while underlines are off.
        /// </summary>
        [XmlIgnore]
        public bool IsTextNotePossitionsEnabled => !PutNoteUnderlines;

        public event PropertyChangedEventHandler? PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Chooses the corner flag: left and bottom gives JoinBottomLeftCorner, right and bottom
        /// gives JoinBottomRightCorner, left and top gives JoinTopLeftCorner, and right and top
        /// gives JoinTopRightCorner.
        /// </summary>
        public bool Allow(bool isLeft, bool isBottom)
        {
            if (isLeft & isBottom)
            {
                return JoinBottomLeftCorner;
            }
            else if ((!isLeft) & isBottom)
            {
                return JoinBottomRightCorner;
            }
            else if (isLeft)
            {
                return JoinTopLeftCorner;
            }
            else
            {
                return JoinTopRightCorner;
            }
        }
        /// <summary>
        /// MemberwiseClone copies the fields, so the copy shares the TextNotePositionSetings
        /// instance and the PropertyChanged subscribers with the original.
        /// </summary>
        public JoinDimensionsInCorners GetCopy()
        {
            return (JoinDimensionsInCorners)MemberwiseClone();
        }
    }
}
