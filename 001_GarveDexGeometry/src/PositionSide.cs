/*
 * Flags enum of sides that combine bitwise, for example Left | Top = 10.
 */
using System;

namespace GarveDex.Geometry
{
    [Flags]
    public enum PositionSide
    {
        Undefined = 0,
        Right = 1,
        Left = 2,
        Bottom = 4,
        Top = 8,
        Center = 16
    }
}
