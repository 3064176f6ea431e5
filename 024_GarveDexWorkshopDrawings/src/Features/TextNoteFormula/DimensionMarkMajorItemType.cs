/*
 * Lists three item kinds: quantity, dimension name and dimension comment.
 */
namespace GarveDex.WorkshopDrawings.Features.TextNoteFormula {
    public enum DimensionMarkMajorItemType {
        Quantity,
        DimensionName,
        DimensionComment
    }
}
