namespace GarveDex.Revit.FramingExtensions4D.Utils
{
    /// <summary>
    /// Names of the parameters that frame members carry. No file gives their text: each is its own name.
    /// </summary>
    public static class GlobalSettings
    {
        public const string CUT_ANGLE_START = nameof(CUT_ANGLE_START);
        public const string CUT_ANGLE_END = nameof(CUT_ANGLE_END);
    }

    /// <summary>
    /// Descriptions of frame members. No file gives their text: each is its own name.
    /// </summary>
    public static class GlobalParameters
    {
        public const string CONST_BEARING_STUD = nameof(CONST_BEARING_STUD);
    }
}
