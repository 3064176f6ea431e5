namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

/// <summary>
/// A parsed sheet (a part of a sheathing layer).
/// </summary>
public interface IParsedSheat
{
}
