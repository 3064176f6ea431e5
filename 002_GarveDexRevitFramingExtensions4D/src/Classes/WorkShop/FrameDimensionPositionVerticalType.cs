/*
 * Holds the vertical sides only; Top 1 and Bottom 2 match FrameDimensionPositionType, so a numeric
 * cast between the two keeps the side.
 */
using System.ComponentModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public enum FrameDimensionPositionVerticalType
    {
        [Description("Top")]
        Top = 1,

        [Description("Bottom")]
        Bottom = 2
    }
}
