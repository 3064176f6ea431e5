/*
 * Frame dimension kinds numbered 1 to 5. Here Nogging is 4 and AdditionalStuds is 5, unlike in
 * FrameDimensionInstanceType, so a numeric cast between the two changes the meaning.
 */
using System.ComponentModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public enum FrameDimensionType
    {
        [Description("Frame: horizontal")]
        Horizontal = 1,

        [Description("Frame: vertical")]
        Vertical = 2,

        [Description("Studs")]
        Studs = 3,

        [Description("Noggings")]
        Nogging = 4,

        [Description("Additional Studs")]
        AdditionalStuds = 5
    }
}
