/*
 * Configures the base placement strategy with one fixed layout that does not turn with the side.
 * Notes for Left, Right and MiddleVertical sit against the Top bounding plane and run along the
 * view's up direction. All other positions sit against the Right plane and run along the view's
 * right direction. Every position is left-aligned.
 */
using Autodesk.Revit.DB;
using GarveDex.WorkshopDrawings.Model;

namespace GarveDex.WorkshopDrawings.TextNote.TextNotePossition
{
    public class DefaultSmartDimesnionsTextNotePositionStrategy : TextNotePositionStrategyBase
    {
        /// <summary>
        /// The right walls (right facade) is base. 
        /// TextNoteCreationComments
        /// </summary>
        /// <param name="view"></param>
        /// <param name="textNotePlacementBounds"></param>
        /// <param name="elementBoundingPlanes"></param>
        public DefaultSmartDimesnionsTextNotePositionStrategy(View view, FourBoundingPlanes textNotePlacementBounds, FourBoundingPlanes elementBoundingPlanes)
            : base(textNotePlacementBounds, elementBoundingPlanes, GetPlaneByPossition, GetPossitionToTextAllign(),
                GetPossitionToTextNoteLineDirection(view))
        {
        }

        /// <summary>
        /// Only Left, Right and MiddleVertical choose Top; Bottom, Top, MiddleHorizontal and any
        /// other value resolve to Right.
        /// </summary>
        private static Plane GetPlaneByPossition(PositionType position, FourBoundingPlanes fourBoundingPlanes)
        {
            if (position == PositionType.Left)
            {
                return fourBoundingPlanes.Top;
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
                return fourBoundingPlanes.Right;
            }

            return fourBoundingPlanes.Right;
        }

        /// <summary>
        /// Holds exactly the six positions, all left-aligned, so unlike the clockwise and
        /// counterclockwise strategies no side flips alignment.
        /// </summary>
        private static Dictionary<PositionType, TextAlignFlags> GetPossitionToTextAllign()
        {
            return new Dictionary<PositionType, TextAlignFlags>
            {
                { PositionType.Left, TextAlignFlags.TEF_ALIGN_LEFT },
                { PositionType.Right, TextAlignFlags.TEF_ALIGN_LEFT },
                { PositionType.Bottom, TextAlignFlags.TEF_ALIGN_LEFT },
                { PositionType.Top, TextAlignFlags.TEF_ALIGN_LEFT },
                { PositionType.MiddleVertical, TextAlignFlags.TEF_ALIGN_LEFT },
                { PositionType.MiddleHorizontal, TextAlignFlags.TEF_ALIGN_LEFT },
               };
        }
        /// <summary>
        /// No direction is negated, so vertical positions share the view's up vector and horizontal
        /// ones its right vector, both taken from the view passed at construction.
        /// </summary>
        private static Dictionary<PositionType, XYZ> GetPossitionToTextNoteLineDirection(View view)
        {
            return new Dictionary<PositionType, XYZ>
            {
                { PositionType.Left, view.UpDirection },
                { PositionType.Right, view.UpDirection },
                { PositionType.Bottom, view.RightDirection },
                { PositionType.Top, view.RightDirection },
                { PositionType.MiddleVertical, view.UpDirection },
                { PositionType.MiddleHorizontal, view.RightDirection }
            };
        }
    }
}
