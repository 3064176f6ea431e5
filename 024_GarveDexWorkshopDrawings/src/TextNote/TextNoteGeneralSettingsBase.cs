/*
 * Holds bindable text note settings: position type, offset, and whether to create text notes or
 * tags. Setting CreateTextNotes to true turns CreateTags off. Changing the position type also
 * notifies IsTextNoteUnderlined, which is derived and not written to XML.
 */
using System.Xml.Serialization;

using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.WorkshopDrawings.TextNote
{
    public class TextNoteGeneralSettingsBase : BindableBase
    {
        private TextNotePosition _textNotePositionType;

        /// <summary>
        /// Starts at 0; the creator adds no shift while the offset is zero.
        /// </summary>
        private double _offset = 0;

        private bool _createTags;
        /// <summary>
        /// By default text notes are on and tags are off.
        /// </summary>
        private bool _createTextNotes = true;

        public TextNoteGeneralSettingsBase()
        {
        }

        public TextNotePosition TextNotePositionType
        {
            get
            {
                return _textNotePositionType;
            }
            set
            {
                this.SetProperty(ref _textNotePositionType, value, nameof(TextNotePositionType));
                // Raised every time the setter runs, since it does not depend on whether
                // SetProperty found a change.
                OnPropertyChanged(nameof(IsTextNoteUnderlined));
            }
        }

        public bool CreateTextNotes
        {
            get { return _createTextNotes; }
            set
            {
                this.SetProperty(ref _createTextNotes, value, nameof(CreateTextNotes));
                // Only this direction is enforced: setting CreateTags to true leaves
                // CreateTextNotes as it is.
                if (value && CreateTags)
                    CreateTags = false;
            }
        }
        public double Offset
        {
            get { return _offset; }
            set
            {
                this.SetProperty(ref _offset, value, nameof(Offset));
            }
        }

        /// <summary>
        /// When true, tags will be created without a text note attached to it.
        /// CreateTextNotes must be false.
        /// </summary>
        public bool CreateTags
        {
            get { return _createTags; }
            set
            {
                this.SetProperty(ref _createTags, value, nameof(CreateTags));
            }
        }
        /// <summary>
        /// True only for AboveLine; it is recomputed on each read, so there is nothing to store.
        /// </summary>
        [XmlIgnore]
        public bool IsTextNoteUnderlined => TextNotePositionType == TextNotePosition.AboveLine;
    }
}
