namespace GarveDex.GeometryAnalyzer;

/// <summary>
/// The tolerance the analyzer compares directions and distances with.
/// </summary>
public static class GeometryConfig
{
    public const double DefaultTolerance = 0.0001;
}
