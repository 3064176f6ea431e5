/*
 * Single-bit flags mirroring HorizontalDirection: Bottom and Top take bits 1 and 2, and
 * TopByMeasure is its own bit, 32.
 */
using System;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    [Flags]
    public enum VerticalDirection
    {
        Bottom = 1,
        Top = 2,
        ByElement = 4,
        ByMeasure = 8,
        BottomByMeasure = 16,
        TopByMeasure = 32
    }
}
