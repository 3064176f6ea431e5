/*
 * Tag orientation, marked as Flags. The members are implicit, so Horizontal is 0 and Vertical is
 * 1.
 */
using GarveDex.Wpf.Extensions.Attributes;
using System;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    [Flags]
    public enum TagOrientation
    {
        [LocalizationKey("globalCaptionHorizontal", "horizontal")]
        Horizontal,

        [LocalizationKey("globalCaptionVertical", "vertical")]
        Vertical
    }
}
