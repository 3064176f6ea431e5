/*
 * Looks up the width of a trimmer item in a joined opening's connection block. It tries items
 * whose position counts as a joined bottom trimmer on the right side, then on the left side, and
 * returns null if neither exists or anything throws.
 */
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    public class DoubleWindowDoorPositionTrimmerJoin
    {
        public CustomConnectionBase Block { get; set; }

        public DoubleWindowDoorPositionTrimmerJoin()
        {
        }

        public double? GetFirstItemSideWidth(Document doc, double currentLayerWidth)
        {
            try
            {
                // Only items with a positive count qualify. The right-side position is checked
                // first, so it wins when both sides are present.
                var leftTrimmer = Block.Definition.Items.FirstOrDefault(x => JoinItemPositionUtils.IsJoinedBottomTrimmerRightSide(x.JoinItemDefinition.Position) && x.JoinItemDefinition.Count > 0);

                if (leftTrimmer != null)
                {
                    return leftTrimmer.GetItemSideWidth(doc, currentLayerWidth);
                }

                var rightTrimmer = Block.Definition.Items.FirstOrDefault(x => JoinItemPositionUtils.IsJoinedBottomTrimmerLeftSide(x.JoinItemDefinition.Position) && x.JoinItemDefinition.Count > 0);

                if (rightTrimmer != null)
                {
                    return rightTrimmer.GetItemSideWidth(doc, currentLayerWidth);
                }
            }
            catch
            {
                // ignored
            }
            // Reached when no side matched, or when an exception (for example a null Block) was
            // swallowed.
            return null;
        }
    }
}
