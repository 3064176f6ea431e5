using System;

namespace GarveDex.WorkshopDrawings.TextNote {
    /// <summary>
    /// Bit 0 is unused; FrontBack and LeftRight set two bits each, e.g. LeftRight = 96. The upper-case names, None,
    /// Undefined and FrontOr3DLA name values above; corners and the outside sides combine a side with another flag.
    /// </summary>
    [Flags]
    public enum PositionType {
        INVALID =0,
        Top = 1 << 1,
        Bottom = 1 << 2,
        Front = 1 << 3,
        Back = 1 << 4,
        FrontBack = Front|Back,
        Left = 1 << 5,
        Right = 1 << 6,
        LeftRight = Left|Right,
        MiddleHorizontal = 1 << 7,
        MiddleVertical = 1 << 8,
        Inside = 1 << 9,
        Outside = 1 << 10,
        InsideOnly = 1 << 11,
        Side = 1 << 12,
        Vertical = 1 << 13,
        Horizontal = 1 << 14,
        TopEdge = 1 << 15,
        BottomEdge = 1 << 16,
        ForgeCenterLine = 1 << 17,
        RightCenterLine = 1 << 18,
        LeftCenterLine = 1 << 19,
        RightFace = 1 << 20,
        Roofi = 1 << 21,
        IntermCut = 1 << 22,
        LeftAndTopWorkshopDrawings = 1 << 23,
        None = INVALID,
        Undefined = INVALID,
        All = ~INVALID,
        TOP = Top,
        BOTTOM = Bottom,
        LEFT = Left,
        RIGHT = Right,
        BACK = Back,
        FrontOr3DLA = Front,
        CENTER = MiddleHorizontal | MiddleVertical,
        TopLeft = Top | Left,
        TopRight = Top | Right,
        TopCenter = Top | MiddleHorizontal,
        BottomRight = Bottom | Right,
        TOP_OUTSIDE = Top | Outside,
        BOTTOM_OUTSIDE = Bottom | Outside,
        LEFT_OUTSIDE = Left | Outside,
        RIGHT_OUTSIDE = Right | Outside,
        FORWARD_OUTSIDE = Front | Outside,
        BACK_OUTSIDE = Back | Outside
    }
}
