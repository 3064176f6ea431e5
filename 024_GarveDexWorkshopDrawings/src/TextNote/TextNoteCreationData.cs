/*
 * Carries the placement of one text note to CreateTextNote: its position, underline start and
 * direction, unscaled offset, text, alignment, rotation in radians and side.
 */
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.TextNote
{
    public class TextNoteCreationData
    {
        public XYZ Possition { get; set; }
        public XYZ TextNodeUnderlineStartPossition { get; set; }
        public XYZ TextNodeUnderlineDirection { get; set; }
        public double Offset { get; set; }
        public string Text { get; set; }
        public TextAlignFlags Alignment { get; set; }
        public double Rotation { get; set; }
        public PositionType SimplifiedPosition { get; set; }
        public TextNotePosition TextNotePositionType { get; set; }
    }
}
