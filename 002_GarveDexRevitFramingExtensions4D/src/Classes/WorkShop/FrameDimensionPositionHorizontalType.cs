/*
 * Holds the horizontal sides only; Left 3 and Right 4 match the same members of
 * FrameDimensionPositionType.
 */
using System.ComponentModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public enum FrameDimensionPositionHorizontalType
    {
        [Description("Left")]
        Left = 3,

        [Description("Right")]
        Right = 4
    }
}
