/*
 * Annotation settings that choose the underline mode, the placement mode, how vertical notes are
 * handled and which sides get underlines.
 */
namespace GarveDex.WorkshopDrawings.TextNote.Settings.Model
{
    public class TextNoteAnnotationSettings
    {
        public TextNoteUnderlinesMode TextNoteUnderlinesMode { get; set; }
        public TextNotePlacementMode TextNotePlacementMode { get; set; }
        public bool DoNotPlaceVerticalTextNotes { get; set; }
        public bool DeleteVerticalTextNotesIfJoinedWithHorizontal { get; set; }
        public UnderlineSettings UnderlineSettings { get; set; } = new UnderlineSettings();

        public TextNoteAnnotationSettings() { }

        /// <summary>
        /// Corner joining applies only to ConnectedUnderlines.
        /// </summary>
        public bool IsJoinCorners()
        {
            return TextNoteUnderlinesMode == TextNoteUnderlinesMode.ConnectedUnderlines;
        }

        /// <summary>
        /// Both Underlines and ConnectedUnderlines count as underlines; only NoUnderlines returns
        /// false.
        /// </summary>
        public bool IsUnderlines()
        {
            return TextNoteUnderlinesMode != TextNoteUnderlinesMode.NoUnderlines;
        }
    }

    public class UnderlineSettings
    {
        public bool DoNotPlaceVerticalTextNotes { get; set; }
        public bool DeleteVerticalTextNotesIfJoinedWithHorizontal { get; set; }

        public bool Top { get; set; } = true;
        public bool Bottom { get; set; } = true;
        public bool Left { get; set; } = true;
        public bool Right { get; set; } = true;
        /// <summary>
        /// True when at least one side is enabled; all four are on by default.
        /// </summary>
        public bool IsPlaceUnderlines()
        {
            return Top || Bottom || Left || Right;
        }
    }
}
