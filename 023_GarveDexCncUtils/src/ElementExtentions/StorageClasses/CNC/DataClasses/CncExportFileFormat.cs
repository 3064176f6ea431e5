namespace GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;

/// <summary>
/// How an export writes its file: CSV makes a new .csv file, APPEND adds to it; NONE is not chosen yet.
/// </summary>
public enum CncExportFileFormat
{
    NONE,
    CSV,
    APPEND
}
