/*
 * Contract for computing a text note's origin, underline start, text alignment and line direction
 * from a dimension and a simplified PositionType.
 */
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.TextNote.TextNotePossition {
    public interface ITextNotePossitionStrategy {
      
        XYZ GetTextNotePositionOrigin(Dimension dimension,PositionType simplifiedPosition);
        XYZ TextNodeUnderlineStartPossition(Dimension dimension, PositionType simplifiedPosition);
        TextAlignFlags GetTextNoteTextAlignment(PositionType simplifiedPosition);
        XYZ GetTextNoteLineDirection(PositionType simplifiedPosition);

    }
}
