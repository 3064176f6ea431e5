namespace GarveDex.ElementExtentions.StorageClasses.CNC;

/// <summary>
/// What a CNC member is in its frame.
/// </summary>
public enum CNCElementType
{
    Stud,
    Plate
}

public static class CNCElementTypeExtensions
{
    public static bool IsStud(this CNCElementType type) => type == CNCElementType.Stud;

    public static bool IsPlate(this CNCElementType type) => type == CNCElementType.Plate;
}
