/*
 * Each value is a single bit, so LeftByMeasure is its own bit, 16, and is not the same as Left |
 * ByMeasure, which is 9.
 */
using System;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    [Flags]
    public enum HorizontalDirection
    {
        Left = 1,
        Right = 2,
        ByElement = 4,
        ByMeasure = 8,
        LeftByMeasure = 16,
        RightByMeasure = 32,
    }
}
