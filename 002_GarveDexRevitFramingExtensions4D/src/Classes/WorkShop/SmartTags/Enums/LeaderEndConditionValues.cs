/*
 * Leader end choice for tags, marked as Flags. Attached is the zero value and Free is 1.
 */
using GarveDex.Wpf.Extensions.Attributes;
using System;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums
{
    [Flags]
    public enum LeaderEndConditionValues
    {
        [LocalizationKey("globalCaptionAttached", "attached")]
        Attached = 0,

        [LocalizationKey("globalCaptionFreeEndPoint", "free")]
        Free = 1
    }
}
