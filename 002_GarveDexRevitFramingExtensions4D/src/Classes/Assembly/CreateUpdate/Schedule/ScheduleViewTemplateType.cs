namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule
{
    /// <summary>
    /// What a schedule of an assembly takes as template: with ScheduleInstance an existing
    /// schedule (not a view template) is copied.
    /// </summary>
    public enum ScheduleViewTemplateType
    {
        ScheduleInstance
    }
}
