/*
 * Holds all four dimension sides, numbered 1 to 4. The horizontal and vertical side enums reuse
 * these numbers for their subsets.
 */
using System.ComponentModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public enum FrameDimensionPositionType
    {
        [Description("Top")]
        Top = 1,

        [Description("Bottom")]
        Bottom = 2,

        [Description("Left")]
        Left = 3,

        [Description("Right")]
        Right = 4
    }
}
