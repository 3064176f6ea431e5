namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule
{
    /// <summary>
    /// Chooses how an assembly schedule gets its template. Off by default: a schedule then copies an existing
    /// schedule (ScheduleViewTemplateType.ScheduleInstance) and the template type of a view configuration is not read.
    /// </summary>
    public static class ScheduleTemplateSetterFactory
    {
        public static bool UseScheduleViewTemplatesForOtherTools { get; set; }
    }
}
