/*
 * Lists frame dimension kinds with explicit numbers, so declaration order does not set the values;
 * AdditionalStuds is 9 although it is listed fourth.
 */
using System.ComponentModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public enum FrameDimensionInstanceType
    {
        [Description("Frame: horizontal")]
        Horizontal = 1,

        [Description("Frame: vertical")]
        Vertical = 2,

        [Description("Studs")]
        Studs = 3,

        [Description("Additional Studs")]
        AdditionalStuds = 9,

        /// <summary>
        /// This member and all that follow carry no Description attribute.
        /// </summary>
        FrameWidth = 4,

        FrameHeight = 5,

        VerticalOpening = 6,

        HorizontalOpenings = 7,

        Nogging = 8,

        HorizontalAdditionalElements = 10
    }
}
