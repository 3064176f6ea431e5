namespace GarveDex.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate
{
    /// <summary>Why a layer can't be framed.</summary>
    public enum PreFrameValidationError
    {
        Valid,
        NoConfiguration
    }

    /// <summary>How many hosts were looked at, and how many of them can be framed whole or only in part.</summary>
    public class ValidationSummaryInfo
    {
        public int TotalCount { get; set; }

        public int OkCount { get; set; }

        public int WarningCount { get; set; }
    }
}
