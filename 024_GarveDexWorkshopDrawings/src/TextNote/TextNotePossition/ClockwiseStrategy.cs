/*
 * Configures the base placement strategy with a clockwise layout: a note for a side sits against
 * the bounding plane of the next side clockwise (Left to Top, Top to Right, Right to Bottom,
 * Bottom to Left). Alongside the plane choice it supplies, per position, the text alignment and
 * the direction the note line runs in view coordinates. MiddleVertical follows Right and
 * MiddleHorizontal follows Top in all three choices.
 */
using Autodesk.Revit.DB;
using GarveDex.WorkshopDrawings.Model;

namespace GarveDex.WorkshopDrawings.TextNote.TextNotePossition
{
    public class ClockwiseStrategy : TextNotePositionStrategyBase
    {
        public ClockwiseStrategy(View view, FourBoundingPlanes textNotePlacementBounds,
            FourBoundingPlanes elementBoundingPlanes) : base(textNotePlacementBounds, elementBoundingPlanes,
            GetPlaneByPossition, GetPossitionToTextAllign(), GetPossitionToTextNoteLineDirection(view))
        {
        }


        /// <summary>
        /// Any position not matched here falls back to the Left plane.
        /// </summary>
        private static Plane GetPlaneByPossition(PositionType position,
            FourBoundingPlanes fourBoundingPlanes)
        {
            if (position == PositionType.Left)
            {
                return fourBoundingPlanes.Top;
            }

            if (position == PositionType.Right)
            {
                return fourBoundingPlanes.Bottom;
            }

            if (position == PositionType.MiddleVertical)
            {
                return fourBoundingPlanes.Bottom;
            }

            if (position == PositionType.Bottom)
            {
                return fourBoundingPlanes.Left;
            }

            if (position == PositionType.Top)
            {
                return fourBoundingPlanes.Right;
            }

            if (position == PositionType.MiddleHorizontal)
            {
                return fourBoundingPlanes.Right;
            }

            return fourBoundingPlanes.Left;
        }


        /// <summary>
        /// Left, Top and MiddleHorizontal are left-aligned; Right, MiddleVertical and Bottom are
        /// right-aligned.
        /// </summary>
        private static Dictionary<PositionType, TextAlignFlags> GetPossitionToTextAllign()
        {
            return new Dictionary<PositionType, TextAlignFlags>
            {
                { PositionType.Left, TextAlignFlags.TEF_ALIGN_LEFT },
                { PositionType.Right, TextAlignFlags.TEF_ALIGN_RIGHT },
                { PositionType.MiddleVertical, TextAlignFlags.TEF_ALIGN_RIGHT },
                { PositionType.Bottom, TextAlignFlags.TEF_ALIGN_RIGHT },
                { PositionType.Top, TextAlignFlags.TEF_ALIGN_LEFT },
                { PositionType.MiddleHorizontal, TextAlignFlags.TEF_ALIGN_LEFT },
            };
        }

        /// <summary>
        /// Built from the view's up and right vectors when the strategy is constructed, so the map
        /// belongs to that view. Left runs up, Right and MiddleVertical run down, Bottom runs left,
        /// and Top and MiddleHorizontal run right.
        /// </summary>
        private static Dictionary<PositionType, XYZ> GetPossitionToTextNoteLineDirection(View view)
        {
            return new Dictionary<PositionType, XYZ>
            {
                { PositionType.Left, view.UpDirection },
                { PositionType.Right, view.UpDirection.Negate() },
                { PositionType.MiddleVertical, view.UpDirection.Negate() },
                { PositionType.Bottom, view.RightDirection.Negate() },
                { PositionType.Top, view.RightDirection },
                { PositionType.MiddleHorizontal, view.RightDirection }
            };
        }
    }
}
