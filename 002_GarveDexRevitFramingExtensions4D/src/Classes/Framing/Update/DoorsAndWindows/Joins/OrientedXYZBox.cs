using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.DoorsAndWindows.Joins
{
    /// <summary>
    /// A box around a stud line, turned with the frame: its up, down, left and right corner points, the
    /// direction it faces, the direction along the frame, and whether it was copied from another box.
    /// </summary>
    public class OrientedXYZBox
    {
        public OrientedXYZBox(XYZ up, XYZ down, XYZ left, XYZ right, XYZ facingDirection, XYZ direction,
            bool isCopied)
        {
            Up = up;
            Down = down;
            Left = left;
            Right = right;
            FacingDirection = facingDirection;
            Direction = direction;
            IsCopied = isCopied;
        }

        public XYZ Up { get; }

        public XYZ Down { get; }

        public XYZ Left { get; }

        public XYZ Right { get; }

        public XYZ FacingDirection { get; }

        public XYZ Direction { get; }

        public bool IsCopied { get; }
    }
}
