namespace GarveDex.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_SETTINGS
    {
        /// <summary>
        /// The proficiency level the user chose in the smart dimensions configuration window.
        /// </summary>
        public static GarveDex.CommonControls.UI.UserProficiencyLevel UserProficiencySmartDimensions { get; set; }
    }
}
