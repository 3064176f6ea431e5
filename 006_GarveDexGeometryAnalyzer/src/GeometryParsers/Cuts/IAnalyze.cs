namespace GarveDex.GeometryAnalyzer.GeometryParsers.Cuts;

/// <summary>
/// Something that is made first and measured when Analyze is called.
/// </summary>
public interface IAnalyze<T>
{
    T Analyze();
}
