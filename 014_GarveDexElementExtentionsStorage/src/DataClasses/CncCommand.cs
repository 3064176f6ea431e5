namespace GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;

/// <summary>
/// A command a CNC machine runs on a member; its code comes from the export settings (CncCommandInfo).
/// </summary>
public enum CncCommand
{
    NONE,
    RANDOM1,
    RANDOM2
}
