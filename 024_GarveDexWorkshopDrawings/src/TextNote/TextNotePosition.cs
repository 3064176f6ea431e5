/*
 * Two placements of a text note relative to a dimension, each with a localization key and an
 * English caption.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.WorkshopDrawings.TextNote {
    public enum TextNotePosition {
        [LocalizationKey("labelCenterOfDimensionLine", "Center of Dimension Line.")]
        CenterToLine,
        [LocalizationKey("labelAlignedWithDimensionText", "Aligned with Dimension Text.")]
        AboveLine
    }
}
