namespace GarveDex.GeometryAnalyzer.Enums;

/// <summary>
/// The side of a beam a cut is on: its ends (Left at the start, Right at the end) or one of its four long sides,
/// named as the beam lies in the machine (on the table, against the fence).
/// </summary>
public enum CutPosition
{
    None,
    Left,
    Right,
    TopSide,
    TableSide,
    FenceSide,
    FenceOpSide
}
