/*
 * Turns DimensionMarkMajorItemType values into the captions shown in lists. Three members get
 * fixed text.
 */
namespace GarveDex.WorkshopDrawings.Features.TextNoteFormula
{
    public static class DimensionMarkMajorItemTypeUtils
    {
        public static string GetCaption(this DimensionMarkMajorItemType enu)
        {
            switch (enu)
            {
                case DimensionMarkMajorItemType.Quantity:
                    return "Quantity";
                case DimensionMarkMajorItemType.DimensionName:
                    return "Text Note";
                case DimensionMarkMajorItemType.DimensionComment:
                    return "Text Note Parameter";
                // Every other member shows its enum identifier, so a member added later still gets
                // a caption without a change here.
                default:
                    return enu.ToString();
            }
        }
    }
}
