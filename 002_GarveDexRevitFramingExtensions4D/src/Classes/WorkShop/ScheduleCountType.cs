/*
 * Chooses whether schedules count per assembly instance or per assembly type. The values start at
 * 1, so 0 is not a defined member.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public enum ScheduleCountType
    {
        [LocalizationKey("globalCaptionByAssemblyInstance", "By Assembly Instance")]
        ByAssemblyInstance = 1,

        [LocalizationKey("globalCaptionByAssemblyType", "By Assembly Type")]
        ByAssemblyType = 2
    }
}
