namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

/// <summary>
/// A machining recognised in an element.
/// </summary>
public interface ICut
{
}
