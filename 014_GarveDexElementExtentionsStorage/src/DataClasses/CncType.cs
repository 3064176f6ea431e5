namespace GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;

/// <summary>
/// The machine (or file format) a CNC export is made for.
/// </summary>
public enum CncType
{
    Howick,
    HowickMetroll,
    HowickMetrollLog,
    HowickV2,
    Howick_CA250C,
    RoyalAMS_XL206,
    Pinnacle,
    Arkitech,
    Cnctext,
    DstvRecord_0,
    Sdstv,
    Tbk,
    Trim
}
