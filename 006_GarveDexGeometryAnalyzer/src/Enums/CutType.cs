namespace GarveDex.GeometryAnalyzer.Enums;

/// <summary>
/// The machining a cut is recognised as.
/// </summary>
public enum CutType
{
    None,
    RoundOpening,
    RoundHole,
    LongitudinalSawing,
    Housing,
    FreeContourCut,
    PositionLayoutMark,
    DovetailMortiseOnSideByDetail
}
