using System;

namespace GarveDex.WorkshopDrawings.TextNote {
    /// <summary>
    /// Bit 0 is unused; FrontBack and LeftRight set two bits each, e.g. LeftRight = 96.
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
        MiddleVertical = 1 << 8
    }
}
