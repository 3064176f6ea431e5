namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// The settings of the additional details of a frame (kept by <see cref="AdditionalDetailsManager"/>).
    /// </summary>
    public class AdditionalDetails : VerticalHolesElementInfo
    {
    }
}
