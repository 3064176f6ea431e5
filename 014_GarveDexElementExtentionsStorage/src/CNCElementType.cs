namespace GarveDex.ElementExtentions.StorageClasses.CNC;

/// <summary>
/// What a CNC member is in its frame.
/// </summary>
public enum CNCElementType
{
    Stud
}
