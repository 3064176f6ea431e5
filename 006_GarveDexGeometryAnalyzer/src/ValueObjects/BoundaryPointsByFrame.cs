namespace GarveDex.GeometryAnalyzer.ValueObjects;

/// <summary>
/// The corner points of a parsed element in its frame; nothing in the program reads them yet.
/// </summary>
public class BoundaryPointsByFrame
{
}
