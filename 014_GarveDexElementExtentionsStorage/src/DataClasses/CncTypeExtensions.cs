namespace GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
///<summary>
/// Extension methods for the <see cref="CncType"/> 
///</summary>
public static class CncTypeExtensions
{
    ///<summary>
    /// Used in cases when prnumber format has to be same for later calculations. Needed while calculating bevel using CNC command. 
    ///</summary>
    public static bool IsHowick(this CncType cncType)
    {
        // HowickMetrollLog is included here. IsHowickNoLog is the same set without it, so the two
        // checks together isolate that one type.
        return cncType == CncType.Howick ||
            cncType == CncType.HowickMetroll ||
            cncType == CncType.HowickMetrollLog ||
            cncType == CncType.HowickV2;
    }
    ///<summary>
    /// Used in cases when prumber format is with log, but it has to be number without log.
    ///</summary>
    public static bool IsHowickNoLog(this CncType cncType)
    {
        return cncType == CncType.Howick ||
           cncType == CncType.HowickMetroll ||
           cncType == CncType.HowickV2;
    }
    /// <summary>
    /// Each of these checks matches exactly one enum value.
    /// </summary>
    public static bool IsAMS_XL206(this CncType cncType)
    {
        return cncType == CncType.RoyalAMS_XL206;
    }
    public static bool IsPinnacle(this CncType cncType)
    {
        return cncType == CncType.Pinnacle;
    }
    public static bool IsArkitech(this CncType cncType)
    {
        return cncType == CncType.Arkitech;
    }
}
