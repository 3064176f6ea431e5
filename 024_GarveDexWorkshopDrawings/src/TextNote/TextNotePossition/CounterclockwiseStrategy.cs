/*
 * Configures the base placement strategy with the mirror of ClockwiseStrategy's layout: each
 * side's note goes against the next side's plane counterclockwise (Left to Bottom, Bottom to
 * Right, Right to Top, Top to Left). Its alignment and line-direction maps are the clockwise ones
 * with every entry flipped. MiddleVertical still follows Right and MiddleHorizontal follows Top.
 */
using Autodesk.Revit.DB;
using GarveDex.WorkshopDrawings.Model;

namespace GarveDex.WorkshopDrawings.TextNote.TextNotePossition
{

    public class CounterclockwiseStrategy : TextNotePositionStrategyBase
    {
        public CounterclockwiseStrategy(
            View view,
           FourBoundingPlanes textNotePlacementBounds, FourBoundingPlanes elementBoundingPlanes)
            : base(textNotePlacementBounds, elementBoundingPlanes, GetPlaneByPossition, GetPossitionToTextAllign(),
                GetPossitionToTextNoteLineDirection(view))
        {

        }


        /// <summary>
        /// MiddleHorizontal and every unmatched position both resolve to the Left plane.
        /// </summary>
        private static Plane GetPlaneByPossition(PositionType position,
           FourBoundingPlanes fourBoundingPlanes)
        {
            if (position == PositionType.Left)
            {
                return fourBoundingPlanes.Bottom;
            }

            if (position == PositionType.Right)
            {
                return fourBoundingPlanes.Top;
            }

            if (position == PositionType.MiddleVertical)
            {
                return fourBoundingPlanes.Top;
            }

            if (position == PositionType.Bottom)
            {
                return fourBoundingPlanes.Right;
            }

            if (position == PositionType.Top)
            {
                return fourBoundingPlanes.Left;
            }
            if (position == PositionType.MiddleHorizontal)
            {
                return fourBoundingPlanes.Left;
            }

            return fourBoundingPlanes.Left;
        }

        /// <summary>
        /// Right, MiddleVertical and Bottom are left-aligned; Left, Top and MiddleHorizontal are
        /// right-aligned, the opposite of the clockwise map.
        /// </summary>
        private static Dictionary<PositionType, TextAlignFlags> GetPossitionToTextAllign()
        {
            return new Dictionary<PositionType, TextAlignFlags> {
                { PositionType.Left, TextAlignFlags.TEF_ALIGN_RIGHT },
                { PositionType.Right, TextAlignFlags.TEF_ALIGN_LEFT },
                { PositionType.MiddleVertical, TextAlignFlags.TEF_ALIGN_LEFT },
                { PositionType.Bottom, TextAlignFlags.TEF_ALIGN_LEFT },
                { PositionType.Top, TextAlignFlags.TEF_ALIGN_RIGHT },
                { PositionType.MiddleHorizontal, TextAlignFlags.TEF_ALIGN_RIGHT },
            };
        }

        /// <summary>
        /// Taken from the view's vectors at construction. Left runs down, Right and MiddleVertical
        /// run up, Bottom runs right, and Top and MiddleHorizontal run left.
        /// </summary>
        private static Dictionary<PositionType, XYZ> GetPossitionToTextNoteLineDirection(View view)
        {
            return new Dictionary<PositionType, XYZ> {
                { PositionType.Left, view.UpDirection.Negate() },
                { PositionType.Right, view.UpDirection},
                { PositionType.MiddleVertical, view.UpDirection },
                { PositionType.Bottom, view.RightDirection },
                { PositionType.Top, view.RightDirection.Negate() },
                { PositionType.MiddleHorizontal, view.RightDirection.Negate() },
               };
        }
    }
}
